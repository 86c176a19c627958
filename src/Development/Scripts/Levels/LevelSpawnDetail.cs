/*
 * Spawns spawnRepeat objects from the Enemies pool, spawnRepeatDelay seconds apart, either at
 * Start or, when waitForTrigger is set, when Trigger is called. Each object is picked at random
 * from spawnObjects and placed at a random offset within ±randomOffset on each axis; for example,
 * (10,0,0) spreads them up to 10 units left or right.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class LevelSpawnDetail : MonoBehaviour
{
	public Transform[] spawnObjects;
	public bool waitForTrigger;
	public int spawnRepeat = 1;
	public float spawnRepeatDelay = 0.2f;
	public Vector3 randomOffset;
	
	bool triggered;
	Transform cachedTransform;
	
	void Awake()
	{
		cachedTransform = transform;
	}
	
	void OnDrawGizmos()
	{
		if (triggered == false)
		{
			Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerEnabled.tif", false);
		}
		else
		{
			Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerDisabled.tif", false);
		}
		
		Gizmos.DrawLine( transform.position, transform.position + transform.TransformDirection(Vector3.forward) * 3.0f);
	}
	
	void Start()
	{
		if (!waitForTrigger) { Trigger(); }
	}
	
	public void Trigger()
	{
		triggered = true;
		StartCoroutine("Spawn");
	}
		
	IEnumerator Spawn()
	{
		// A spawnRepeat of 0 or less spawns nothing, but triggered is still set.
		for (int i = 0; i < spawnRepeat; i++)
		{
			PoolManager.Pools["Enemies"].Spawn(spawnObjects[Random.Range(0,spawnObjects.Length)], transform.position + new Vector3(Random.Range(-randomOffset.x, randomOffset.x),Random.Range(-randomOffset.y, randomOffset.y),Random.Range(-randomOffset.z,randomOffset.z)), cachedTransform.rotation);
			yield return new WaitForSeconds(spawnRepeatDelay);
		}
		yield return null;
	}
}
