/*
 * Spawns a wave of pooled enemies as the player zone approaches. Unless triggerOnly is set,
 * LoopCheck polls the distance and starts Trigger, which spawns spawnCount copies of spawnObject,
 * one every spawnRepeatTime seconds. Each spawned controller gets the combo id and counts toward
 * the level's enemy total unless it is excluded. It is then spawned and, optionally, chained
 * through Global.lastEnemySpawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class LevelSpawnMulti : MonoBehaviour {

	public Transform spawnObject; // Spawn object

	public int enemyComboId; // Id for combo checks
	public int spawnCount = 10;

	public float delayEntrance;  // Delay the enemy entrance
	public float spawnXRandOffset = 64f; // Random X space to spawn over
	public float spawnRepeatTime = 0.5f; // Space between spawning
	public float triggerOffset = 300f;

	public bool triggerOnly = false; // Only runs if triggered
	private bool triggered = false;  // Has it been triggered?

	private Transform cachedTransform;
	public GameObject[] activateOnSpawn;
	public string pool = "Enemies";
	public bool setChainOnEnemy = true;
	private bool comboSet = false;

	Vector3 spawnPos;

	void Awake() {
		cachedTransform = transform;

		if(!spawnObject) {
			Debug.LogError("ERROR: Spawn spot has nothing to spawn!");
		}
	}

	void OnDrawGizmos () {
		if(!triggered && !triggerOnly) {
			Gizmos.DrawIcon (transform.position, "gizmos_tex_levelTriggerEnabled.tif");
		} else {
			Gizmos.DrawIcon (transform.position, "gizmos_tex_levelTriggerDisabled.tif");
		}
	}

	void Start() {
		if(!triggerOnly) {
			StartCoroutine("LoopCheck");
		}
	}

	IEnumerator LoopCheck() {
		yield return null;
		yield return new WaitForSeconds(0.05f);
		// A spawner that is already behind the player ship when the level starts removes itself
		// instead of polling.
		if(Global.playerShip.transform.position.z > transform.position.z) {
			Destroy(this.gameObject);
		} else {
			while(!triggered) {
				if(Global.playerZone) {
					// This is the distance from the spawner to a point triggerOffset ahead of the
					// zone. For example, a spawner at z 5000 with the zone at 4000 and an offset
					// of 300 gives 700, so the loop sleeps 2 s plus 0.1 s. Distances from 0 to
					// 100, on a boundary, or 4000 and above wait only the 0.1 s.
					float distance = cachedTransform.position.z  - (Global.playerZone.position.z + triggerOffset);

					if(distance < 0) {
						// Trigger sets triggered before its first yield, so the while loop ends
						// after this pass.
						StartCoroutine(Trigger());

					} else if(distance > 100f && distance < 500f) {
						yield return new WaitForSeconds(1f);
					} else if(distance > 500f && distance < 1500f) {
						yield return new WaitForSeconds(2f);
					} else if(distance > 1500f && distance < 3000f) {
						yield return new WaitForSeconds(3f);
					} else if(distance > 3000f && distance < 4000f) {
						yield return new WaitForSeconds(4f);
					}
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public IEnumerator Trigger() {
		triggered = true;

		if(activateOnSpawn.Length > 0) {
			foreach(GameObject go in activateOnSpawn) {
				go.SetActive(true);
			}
		}

		if(delayEntrance != 0) {
			yield return new WaitForSeconds(delayEntrance);
		}

		for(int i = 0; i < spawnCount; i++){

			// Enemies appear at the triggerOffset point ahead of the player zone, not at this
			// spawner's z, spread at random within ±spawnXRandOffset on x.
			spawnPos = new Vector3(transform.position.x + Random.Range(-spawnXRandOffset, spawnXRandOffset), transform.position.y, Global.playerZone.position.z + triggerOffset);
			Transform newSpawn = PoolManager.Pools[pool].Spawn(spawnObject, spawnPos, cachedTransform.rotation);

			if(newSpawn != null) {
				EnemyController controller = newSpawn.GetComponentInChildren<EnemyController>();
				if(enemyComboId != 0 && controller) controller.comboId = enemyComboId;

				if(controller && !controller.excludeFromEnemyTally) {
					Global.levelController.totalEnemies++;
					controller.AddToTotalKills = true;
				}

				if(controller) {
					controller.Spawn ();
				}

				if(setChainOnEnemy) {
					if(!Global.lastEnemySpawn) {
						Global.lastEnemySpawn = controller;
					} else {
						if(controller) {
							controller.ConfigureChain(controller);
						}
					}
				}
			}

			yield return new WaitForSeconds(spawnRepeatTime);
		}
	}
}
