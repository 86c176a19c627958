/*
 * Spawns each listed prefab from a pool near this object or spawnAtTransform, once or repeatSpawn
 * times. It does so when triggered, or on start and on each later re-enable when startTriggered is
 * set. Awake registers the prefabs as effect requests with the level's pool cache.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class PoolSpawn : MonoBehaviour
{
	
	public bool 	startTriggered;
	public string 	pool = "Effects";
	
	public Transform[] spawnObjects;
	
	public Transform	copyRotation;
	public Vector3		spawnOffset;
	public bool			randomOffset;
	
	public Transform	spawnAtTransform;
	public int			repeatSpawn = 1;
	public float		repeatSpawnDelay = 1f;
	public Vector3		rotationOffset;
	public bool			randomizeRotation;
	/// <summary>
	/// Set in Start so that OnEnable, which runs before Start on the first enable, does not trigger
	/// a second time.
	/// </summary>
	bool				started;

    void Awake()
    {	
    	GameObject poolManager = GameObject.FindGameObjectWithTag("PoolsLevel");
    	if(poolManager)
    		foreach(Transform t in spawnObjects)
    			poolManager.GetComponent<PoolLevelCache>().AddEffectToPools(t);
    }
	
	void Trigger()
	{
		// Any count other than 1, including 0, goes through LoopSpawn, which waits
		// repeatSpawnDelay before every spawn, the first one included.
		if(repeatSpawn == 1)
			Spawn();
		else
			StartCoroutine("LoopSpawn");
	}
	
	public IEnumerator LoopSpawn()
	{
		for(int i = 0; i<repeatSpawn; i++)
		{
			yield return new WaitForSeconds(repeatSpawnDelay);
			Spawn();
		}
	}
	
	/// <summary>
	/// With randomizeRotation, each axis is drawn between minus and plus its offset; an offset of
	/// (0, 90, 0) gives a yaw anywhere from -90 to 90.
	/// </summary>
	private Quaternion SetRotation()
	{
		if(!randomizeRotation)
			return Quaternion.Euler(rotationOffset);
		else
			return Quaternion.Euler(new Vector3(Random.Range(-rotationOffset.x, rotationOffset.x),Random.Range(-rotationOffset.y, rotationOffset.y),Random.Range(-rotationOffset.z, rotationOffset.z)));
	}
	
	void Spawn()
	{
		Quaternion newRotation;
		if(rotationOffset != Vector3.zero)
			newRotation = SetRotation();
		else
			newRotation = Quaternion.identity;

		// copyRotation overrides the rotation chosen above and adds rotationOffset to its angles
		// without any randomizing.
		if(copyRotation)
		{
			newRotation = Quaternion.Euler(copyRotation.eulerAngles + rotationOffset);
		}
		
		Vector3 randomSet = Vector3.zero;
		// Without randomOffset every object uses the same fixed offset; with it, each object gets
		// its own draw.
		if(!randomOffset)
			randomSet = spawnOffset;
		if(!spawnAtTransform)
			for(int i = 0; i<spawnObjects.Length; i++)
			{
				if(randomOffset)
					randomSet = new Vector3(Random.Range(-spawnOffset.x,spawnOffset.x),Random.Range(-spawnOffset.y,spawnOffset.y),Random.Range(-spawnOffset.z,spawnOffset.z));
				
				PoolManager.Pools[pool].Spawn(spawnObjects[i],transform.position + randomSet,newRotation);
			}
		else
			for(int i = 0; i<spawnObjects.Length; i++)
			{
				if(randomOffset)
					randomSet = new Vector3(Random.Range(-spawnOffset.x,spawnOffset.x),Random.Range(-spawnOffset.y,spawnOffset.y),Random.Range(-spawnOffset.z,spawnOffset.z));
					
				PoolManager.Pools[pool].Spawn(spawnObjects[i],spawnAtTransform.position + randomSet,newRotation);
			}
	}
	
	void Start()
	{
		started = true;
		if(startTriggered)
			Trigger();
	}
	
	void OnEnable()
	{
		if(startTriggered && started)
			Trigger();
	}
}
