/*
 * Despawns the listed transforms from the named pool when triggered; when none are listed, Awake
 * falls back to despawning this object itself.
 */
using UnityEngine;

public class PoolDespawn : MonoBehaviour
{

	public Transform[] despawnObjects;
	public string pool = "Effects";
	
    void Awake()
    {
    	if(despawnObjects.Length == 0)
    	{
    		despawnObjects = new Transform[1];
    		despawnObjects[0] = transform;
    	}
    }

	public void Trigger()
	{
		Debug.Log("Despawning object!");
		foreach(Transform t in despawnObjects)
			PathologicalGames.PoolManager.Pools[pool].Despawn(t);
	}

}
