/*
 * On enable, reactivates every release point. After delayStart, spawns one pooled enemy per point
 * at delayBetweenRelease intervals, playing the matching clip, copying this enemy's comboId and
 * hiding the point. Each spawn raises the level's remaining count for that combo. With
 * addToKillTally, each spawn also lowers a tally that starts at 12, and Trigger adds what remains
 * of it to the destroyed and total counts.
 */
using UnityEngine;
using System.Collections;

public class EnemyScorpionRelease : MonoBehaviour {
	
	public GameObject[] releasePoints;
	public Transform[] spawnEnemy;
	public string[] animationClip;
	public Animation animationMesh; 
	
	public float delayBetweenRelease = 0.25f;
	public float delayStart = 2;
	
	public bool addToKillTally;
	int killTally = 12;
	int getComboId;
	
	IEnumerator Release () {
		
		yield return new WaitForSeconds(delayStart);
		
		getComboId = gameObject.GetComponent<EnemyController>().comboId;
		
		int count = 0;
		// releasePoints, spawnEnemy and animationClip are indexed together, so the latter two need
		// at least as many entries as releasePoints.
		while (count < releasePoints.Length) {
			animationMesh.Play(animationClip[count]);

			Transform instance = PathologicalGames.PoolManager.Pools["Enemies"].Spawn(spawnEnemy[count], releasePoints[count].transform.position, Quaternion.Euler(0, 180, 0));
			EnemyController controller = instance.GetComponent<EnemyController>();

			controller.comboId = getComboId;
			controller.Spawn();
			
			releasePoints[count].SetActive(false);

			LevelComboController levelPrefs = Global.levelPrefs.GetComponent<LevelComboController>();
			levelPrefs.enemiesRemaining[getComboId]++;
			
			if (addToKillTally) {
				killTally--;
			}
			
			yield return new WaitForSeconds(delayBetweenRelease);
			count++;
		}
	}
	
	public void Trigger () {
		if (addToKillTally) {
			// Example: after 4 releases the tally is 8, so 8 is added to both counts.
			Global.levelController.destroyedEnemies += killTally;
			Global.levelController.totalEnemies += killTally;
		}
	}
	
	void OnEnable () {
		killTally = 12;
		for (int i = 0; i < releasePoints.Length; i++) {
			if (!releasePoints[i].activeSelf) {
				releasePoints[i].SetActive(true);
			}
		}
		
		StartCoroutine("Release");
	}
	
}
