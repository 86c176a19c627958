/*
 * Despawns customDespawn, this object, or its parent from a pool. The despawn runs on enable or on
 * Trigger, depending on onStart, and waits waitTime seconds unless that is zero.
 */
using UnityEngine;
using System.Collections;

public class PoolDespawnAfterTime : MonoBehaviour
{
	public Transform customDespawn;
	public bool		 despawnParent;
	public float	 waitTime = 1.0f;
	public string	 despawnFromPool = "Enemies";
	public bool		 onStart = true;

	/// <summary>
	/// A timed despawn checks this flag when it fires. Stop clears it to cancel pending despawns,
	/// and each OnEnable or Trigger sets it again.
	/// </summary>
	private bool allowDespawn = true;

	void OnEnable() 
	{ 
		allowDespawn = true;
		if(onStart)
			DoDespawn(); 
	}
	
	public void Trigger() 
	{ 
		allowDespawn = true;
		if(!onStart) 
			DoDespawn(); 
	}

	void DoDespawn()
	{
		// customDespawn is used only when despawnParent is false.
		if(!despawnParent)
		{
			if(customDespawn)
			{
				if(waitTime != 0.0f)
					StartCoroutine(DespawnTimed(customDespawn));
				else
					PathologicalGames.PoolManager.Pools[despawnFromPool].Despawn(customDespawn);
			}
			else
			{		
				if(waitTime != 0.0f)
					StartCoroutine(DespawnTimed(transform));
				else
					PathologicalGames.PoolManager.Pools[despawnFromPool].Despawn(transform, waitTime);
			}
		}
		else
		{
			if(waitTime != 0.0f)
				StartCoroutine(DespawnTimed(transform.parent));
			else
				PathologicalGames.PoolManager.Pools[despawnFromPool].Despawn(transform.parent, waitTime);
		}
	}

	public void Stop() { allowDespawn = false; }
	
	IEnumerator DespawnTimed(Transform objectToDespawn)
	{
		yield return new WaitForSeconds(waitTime);
		if(allowDespawn)
			PathologicalGames.PoolManager.Pools[despawnFromPool].Despawn(objectToDespawn);
	}
	
}
