/*
 * Spawns one enemy from a PathologicalGames pool when the player zone comes within triggerOffset
 * of this spot along z, or when Trigger is called directly. LoopCheck polls the distance, waits
 * longer when far away, and discards spawners the ship has already passed. Trigger picks the
 * prefab, spawns it, points it at a navigation or path goal, counts it in the level controller's
 * totalEnemies and starts it. In the editor, spots that share a non-zero enemyComboId are linked
 * with yellow lines.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class LevelSpawn : MonoBehaviour
{
	public Transform spawnObject;
	public Transform spawnObjectIfIntelCollected;
	public Transform setNavigationGoal;
	public Transform setPathGoal;
	public int enemyComboId;
	public float delayEntrance;
	public float triggerOffset = 300;
	public string pool = "Enemies";
	public bool triggerOnly = false;
	public bool setChainOnEnemy = true;
	public GameObject[] activateOnSpawn;
	
	private bool triggered;
	private Transform cachedTransform;
	private bool comboSet;
	
	void Awake()
	{
		cachedTransform = transform;
		
		if (!spawnObject)
		{
			Debug.LogError("ERROR: Spawn spot has nothing to spawn!");
		}
	}
	
	void OnDrawGizmos()
	{
		if (triggered == false && triggerOnly == false)
		{
			Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerEnabled.tif", false);
		}
		else
		{
			Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerDisabled.tif", false);
		}
		
		Gizmos.DrawLine( transform.position, transform.position + transform.TransformDirection(Vector3.forward) * 30.0f);
		
		// Draw lines if necessary
		if (setNavigationGoal != null)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine( transform.position, setNavigationGoal.position);
		}
		
		if (enemyComboId != 0 && triggered == false)
		{
			Gizmos.color = Color.yellow;
			// Searches every LevelSpawn under the same parent, itself included, so a combo spot
			// needs a parent.
			LevelSpawn[] comboSpawns = transform.parent.GetComponentsInChildren<LevelSpawn>();
			
			foreach( LevelSpawn target in comboSpawns )
			{
				if (target.enemyComboId == enemyComboId)
				{
					Gizmos.DrawLine( transform.position, target.transform.position );	
				}
			}
		}
	}
	
	void Start()
	{
		if (!triggerOnly) {StartCoroutine("LoopCheck");}
	}
	
	IEnumerator LoopCheck()
	{
		// One frame and 0.05 s pass before the first check; a spot whose z is behind the ship is
		// then destroyed without spawning.
		yield return null;
		yield return new WaitForSeconds(0.05f);
		
		if (Global.playerShip.transform.position.z > transform.position.z) 
		{
			Destroy(gameObject);
			yield break;
		}
		
		while (!triggered)
		{
			if (Global.playerZone)
			{
				// Uses the same banding as LevelEnd plus a 0.1 s wait on every pass, so close
				// distances are checked ten times a second rather than every frame.
				float distance = cachedTransform.position.z - (Global.playerZone.position.z + triggerOffset);
				if (distance < 0)
				{
					if (delayEntrance != 0)
					{
						yield return new WaitForSeconds(delayEntrance);
					}
					
					Trigger();
				}
				else if (distance > 100 && distance < 500)
				{
					yield return new WaitForSeconds(1);
				}
				else if (distance > 500 && distance < 1500)
				{
					yield return new WaitForSeconds(2);
				}
				else if (distance > 1500 && distance < 3000)
				{
					yield return new WaitForSeconds(3);
				}
				else if (distance > 3000 && distance < 4000)
				{
					yield return new WaitForSeconds(4);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void Trigger()
	{
		if (activateOnSpawn.Length > 0)
		{
			foreach( GameObject o in activateOnSpawn)
			{
				o.SetActive(true);
			}
		}
		
		triggered = true;
		Transform sEnemy;
		Transform tSpawn;
		
		// The alternate prefab is used only when it is set and the INTEL_COLLECTED_ flag for the
		// loaded scene is non-zero; an unset key reads as 0.
		if (spawnObjectIfIntelCollected != null && PlayerPrefs.GetInt("INTEL_COLLECTED_" + Application.loadedLevelName) == 0 || spawnObjectIfIntelCollected == null)
		{
			tSpawn = spawnObject;
		}
		else
		{
			tSpawn = spawnObjectIfIntelCollected;
		}
		
		
		if (setNavigationGoal == null && setPathGoal == null)
		{
			sEnemy = PoolManager.Pools[pool].Spawn(tSpawn, transform.position, cachedTransform.rotation);
		}
		else
		{
			// When both goals are set, only the path goal is applied; a plain navigation goal
			// needs the prefab to have EnemyNavigate.
			if (setPathGoal == null)
			{
			sEnemy = PoolManager.Pools[pool].Spawn(tSpawn, transform.position, cachedTransform.rotation);
			sEnemy.GetComponent<EnemyNavigate>().goal = setNavigationGoal;
			}
			else
			{
			sEnemy = PoolManager.Pools[pool].Spawn(tSpawn, transform.position, cachedTransform.rotation);
			NavigationBasicPath tPath = sEnemy.GetComponent<NavigationBasicPath>();
				if (tPath)
				{
					tPath.currentNode = setPathGoal;
				}
			}
			
		}
		
		if (sEnemy != null)
		{
			EnemyController tController = sEnemy.GetComponentInChildren<EnemyController>();
			if (enemyComboId != 0 && tController) tController.comboId = enemyComboId;
			
			// Only spawns with an EnemyController are counted, flagged for the kill total and
			// started.
			if (tController)
			{
				Global.levelController.totalEnemies++;
				tController.AddToTotalKills = true;
				tController.Spawn();
			}
			
			if (setChainOnEnemy)
			{
				// The first controller spawned with chaining on is stored as
				// Global.lastEnemySpawn.
				if (!Global.lastEnemySpawn)
				{
					Global.lastEnemySpawn = tController;
				}
				else if (tController)
				{
					tController.ConfigureChain(tController);
				}
			}
		}
	}
}
