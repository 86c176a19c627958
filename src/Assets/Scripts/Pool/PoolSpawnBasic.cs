/*
 * After an optional delay, spawns each listed prefab at spawnAt or at this object, one per frame.
 * It can also point the last spawned instance's PoolTrackOnSpawn at this object.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class PoolSpawnBasic : MonoBehaviour
{
	public Transform[]	spawnObjects;
	
	public Transform	spawnAt;
	public float		spawnDelay;
	public bool			spawnAtCopyRotation = false;
	public bool			setTrackerOnSpawn;
	public string 		pool = "Effects";
	
    void Awake()
    {
    	GameObject poolManager = GameObject.FindGameObjectWithTag("PoolsLevel");
    	// Only prefabs for the Effects pool are registered with the level cache, and null entries
    	// are skipped.
    	if(poolManager && pool == "Effects")
    		foreach(Transform t in spawnObjects)
    			if(t)
    				poolManager.GetComponent<PoolLevelCache>().AddEffectToPools(t);
    }

	public IEnumerator Trigger()
	{
		Transform newInstance = null;
		if(spawnDelay != 0.0f)
			yield return new WaitForSeconds(spawnDelay);

		Vector3 spawnPos;
		if(spawnAt != null)
			spawnPos = spawnAt.position;
		else
			spawnPos = transform.position;

		// Spawn inline because we need to do tracker on the instantiated effect.
		// This cannot be modified because the spawn becomes a child of the caller.
		
		if(spawnAt != null && spawnAtCopyRotation)
		{
			foreach(Transform t in spawnObjects)
			{
				newInstance = PathologicalGames.PoolManager.Pools[pool].Spawn(t, spawnPos, Quaternion.identity);
				// The instance is spawned unrotated and then given spawnAt's rotation.
				newInstance.eulerAngles = spawnAt.eulerAngles;
				yield return null;
			}
		}
		else
		{ 
			foreach(Transform t in spawnObjects)
			{
				newInstance = PathologicalGames.PoolManager.Pools[pool].Spawn(t, spawnPos, Quaternion.identity);
				yield return null;
			}
		}
		
		// Only the last instance gets the tracker, and it must carry PoolTrackOnSpawn.
		if(newInstance != null && setTrackerOnSpawn)
		{
			newInstance.GetComponent<PoolTrackOnSpawn>().tracker = transform;
		}
	}

}
