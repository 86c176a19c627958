/*
 * Spawns each listed prefab from a pool at this object, or at the matching matchPoint entry, plus
 * spawnOffset. It uses copyRotation's rotation when that is set, and spawns once or repeatedly
 * when triggered.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class PoolSpawnMatch : MonoBehaviour
{
	
	public bool 	startTriggered;
	public string 	pool = "Effects";
	
	public Transform[] spawnObjects;
	public Transform copyRotation;
	public Vector3 spawnOffset;
	public int repeatSpawn = 1;
	public float repeatSpawnDelay = 1.0f;
	public Transform[] matchPoint;
	/// <summary>
	/// Keeps OnEnable from triggering on the first enable, before Start has run.
	/// </summary>
	bool started;

	void Trigger()
	{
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
	
	void Spawn()
	{
		Quaternion newRotation = Quaternion.identity;
		if(copyRotation)
			newRotation = copyRotation.rotation;

		if(matchPoint.Length == 0)
		{
			for(int i = 0; i < spawnObjects.Length; i++)
				PoolManager.Pools[pool].Spawn(spawnObjects[i], transform.position + spawnOffset, newRotation);
		}
		else
			for(int i = 0; i < spawnObjects.Length; i++)
				PoolManager.Pools[pool].Spawn(spawnObjects[i], matchPoint[i].position + spawnOffset, newRotation);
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
