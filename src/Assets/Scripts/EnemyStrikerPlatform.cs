/*
 * On enable, reads the comboId from its EnemyController and waits startDelay. It then releases one
 * pooled object per release point at releaseDelay intervals, using each point's position and
 * rotation and hiding the point. Each spawned EnemyController gets a non-zero comboId and is
 * spawned. It then either becomes Global.lastEnemySpawn when none is set or is passed to
 * ConfigureChain.
 */
using UnityEngine;
using System.Collections;

public class EnemyStrikerPlatform : MonoBehaviour {
	
	int comboId;
	public GameObject[] releasePoints;
	public Transform[] spawnOnRelease;
	
	public float startDelay = 3f;
	public float releaseDelay = 1f;
	
	public string releasePool = "Enemies";
	
	void OnEnable () {
		comboId = GetComponent<EnemyController>().comboId;
		StartCoroutine(Release());
	}
	
	IEnumerator Release () {
		yield return new WaitForSeconds(startDelay);
		
		int count = 0;
		while(count < releasePoints.Length) {

			Transform releasePointTrans = releasePoints[count].transform;
			// spawnOnRelease is indexed with releasePoints, so it needs at least as many entries.
			Transform instance = PathologicalGames.PoolManager.Pools[releasePool].Spawn(spawnOnRelease[count], 
				                                                                        releasePointTrans.position,
				                                                                        releasePointTrans.rotation);
			
			releasePoints[count].SetActive(false);
			
			if (instance != null) {
				EnemyController controller = instance.GetComponentInChildren<EnemyController>();

				// A comboId of 0 leaves the spawn's own comboId unchanged.
				if (comboId != 0 && controller) {
					controller.comboId = comboId;
				}
				
				if (controller) {
					controller.Spawn();
				}

				// When no controller is found and no last spawn is set, this assignment stores
				// null.
				if (!Global.lastEnemySpawn) {
					Global.lastEnemySpawn = controller;
				} else {
					if (controller) {
						controller.ConfigureChain(controller);
					}
				}
				
			}
				
			yield return new WaitForSeconds(releaseDelay);
			count++;
		}
	}
	
}
