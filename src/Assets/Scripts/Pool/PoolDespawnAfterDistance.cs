/*
 * Each frame, once a player zone exists, returns this object to its pool if it is more than
 * distance units behind the zone along z.
 */
using UnityEngine;

public class PoolDespawnAfterDistance : MonoBehaviour
{

	public float distance = 128.0f;
	public string despawnFromPool = "Enemies";
	private Transform cachedTransform;
	
    void Awake()
    {
    	cachedTransform = transform;
    }

    void Update()
    {
    	if(Global.playerZone)
    		if(cachedTransform.position.z < Global.playerZone.position.z - distance)
				PathologicalGames.PoolManager.Pools[despawnFromPool].Despawn(transform);
    }
	
}
