/*
 * Builds this level's spawn pools at start from request lists for enemies, local enemies, enemy
 * projectiles and effects, each pool being a new GameObject. With manualPooling the inspector
 * lists are used as they are. Otherwise, one frame after Start, enemy requests are gathered from
 * LevelSpawn objects. One frame later, projectile and effect requests sent in through the Add
 * methods become pools. Repeated requests for one prefab raise its amount up to a per-category
 * limit.
 */
using UnityEngine;
using System.Collections;

public class PoolLevelCache : MonoBehaviour
{
	
	/// <summary>
	/// Holds one prefab and the number of instances its pool preloads and is capped at.
	/// </summary>
	[System.Serializable]
	public class PoolRequest
	{
		public Transform objectToPool;
		public int amount;
	}

	public PoolRequest[]	poolEnemies;
	public PoolRequest[]	poolEnemiesLocal;
	public PoolRequest[]	poolProjectilesEnemy;
	public PoolRequest[]	poolEffects;

	public bool				manualPooling;
	public bool				parentEnemyProjectiles;

	/// <summary>
	/// These cap how far repeated requests can raise an entry's amount; a new entry always starts
	/// at 1.
	/// </summary>
	private int enemyPoolLimit = 4;
	private int enemyProjectilePoolLimit = 32;
	private int effectsPoolLimit = 2;
	
	// Need to all be Transforms for Arrays.
	private Transform[] requestedEnemyProjectiles = new Transform[0];
	private Transform[] requestedEffects = new Transform[0];
    
	/// <summary>
	/// Matches by prefab reference and returns the first entry found, or null.
	/// </summary>
	private PoolRequest HasObjectAlreadyBeenRequested(Transform requestedTransform, PoolRequest[] poolToCheck)
	{
		foreach(PoolRequest i in poolToCheck)
			if(requestedTransform == i.objectToPool)
				return i;
				
		return null;
	}

	/// <summary>
	/// Returns the array to keep, because adding an entry resizes it into a new array, so callers
	/// must assign the result back. Example: with enemyPoolLimit 4, a prefab used by six spawn
	/// points ends with amount 4.
	/// </summary>
	private PoolRequest[] SubmitObjectRequestToPool(Transform objectRequest, PoolRequest[] poolToPopulate, int requestSizeLimit)
	{
		PoolRequest existsInPool = HasObjectAlreadyBeenRequested(objectRequest, poolToPopulate);
		if(existsInPool == null)
		{
			// Add in new entry.
			PoolRequest newRequest = new PoolRequest();
			newRequest.objectToPool = objectRequest;
			newRequest.amount = 1;
			System.Array.Resize<PoolRequest>(ref poolToPopulate, poolToPopulate.Length + 1);
			poolToPopulate[poolToPopulate.Length - 1] = newRequest;
			return poolToPopulate;
		}
		else
		{
			// Update entry amount.
			if(existsInPool.amount < requestSizeLimit)
				existsInPool.amount++;
			return poolToPopulate;
		}
	}

	void PopulateEnemyPools()
	{
		// Spawn points whose pool is neither Enemies nor EnemiesLocal are ignored.
		LevelSpawn[] spawnPoints = FindObjectsOfType(typeof(LevelSpawn)) as LevelSpawn[];
		foreach(LevelSpawn ls in spawnPoints)
			if(ls.pool == "Enemies")
				poolEnemies = SubmitObjectRequestToPool(ls.spawnObject, poolEnemies, enemyPoolLimit);
			else if(ls.pool == "EnemiesLocal")
				poolEnemiesLocal = SubmitObjectRequestToPool(ls.spawnObject, poolEnemiesLocal, enemyPoolLimit);
	}
	
	void PopulateProjectileEnemyPools()
	{
		foreach(Transform objectRequest in requestedEnemyProjectiles)
			poolProjectilesEnemy = SubmitObjectRequestToPool(objectRequest, poolProjectilesEnemy, enemyProjectilePoolLimit);
	}

	void PopulateEffectsPools()
	{
		foreach(Transform objectRequest in requestedEffects)
			poolEffects = SubmitObjectRequestToPool(objectRequest, poolEffects, effectsPoolLimit);
	}

	/// <summary>
	/// localSpace parents the new pool under the player zone, otherwise under this object;
	/// useLimitFIFO is applied to every prefab pool created from the requests.
	/// </summary>
	public GameObject CreatePoolFromRequest(string poolName, PoolRequest[] requests, bool localSpace, bool useLimitFIFO)
	{
		GameObject spawnedPool = new GameObject();
		spawnedPool.name = poolName;
		// Note: We have to create the pool manager instance BEFORE we create any prefab pools.
		PathologicalGames.PoolManager.Pools.Create(poolName, spawnedPool);
		
		if(localSpace)
			spawnedPool.transform.parent = Global.playerZone;
		else
			spawnedPool.transform.parent = transform;
		spawnedPool.transform.localPosition = Vector3.zero;

		// See http://docs.poolManager.path-o-logical.com/manual/class-SpawnPool.html#method-public-PrefabPool-CreatePrefabPool-PrefabPool-prefabPool-
		// To handle any cap issues as pooling is instanced per level.
		foreach(PoolRequest request in requests)
		{
			PathologicalGames.PrefabPool prefabPool = new PathologicalGames.PrefabPool(request.objectToPool);
			// Preload and limit both equal the requested amount, so each prefab pool preloads
			// exactly as many instances as it is capped at.
			prefabPool.preloadAmount = request.amount;
			prefabPool.limitAmount = request.amount;
			prefabPool.cullDespawned = false;
			prefabPool.cullAbove = 40;
			prefabPool.cullDelay = 5;
			// This way we can safely pool effects without having to worry about caps. 
			// NOTE: Use sparignly for high end effects since this could cause a shutter on spawn not de and spawn more often than not.
			if(useLimitFIFO)
				prefabPool.limitFIFO = true;
			prefabPool._logMessages = false;
			prefabPool.limitInstances = true;
			PathologicalGames.PoolManager.Pools[poolName].CreatePrefabPool(prefabPool);
		}
		// This tag lets DumpPools find and destroy every pool created here.
		spawnedPool.tag = "InstancedPool";
		return spawnedPool;
	}

	void DumpPools()
	{
		poolEnemies = new PoolRequest[0];
		poolEnemiesLocal = new PoolRequest[0];
		poolProjectilesEnemy = new PoolRequest[0];
		poolEffects = new PoolRequest[0];

		GameObject[] instancedPoolObjects = GameObject.FindGameObjectsWithTag("InstancedPool");
		foreach(GameObject instancedPool in instancedPoolObjects)
			Destroy(instancedPool);
	}

	public IEnumerator AutoGeneratePools()
	{
		yield return null;
		PopulateEnemyPools();
		CreatePoolFromRequest("Enemies", poolEnemies, false, false);
		// PoolParentToZone later moves this pool under the player zone once a zone exists.
		CreatePoolFromRequest("EnemiesLocal", poolEnemiesLocal, false, false).AddComponent<PoolParentToZone>();
		StartCoroutine(AutoGenerateLatePools());
	}

	public IEnumerator AutoGenerateLatePools()
	{
		// Use a second delay so the laser has time to initialize, otherwise it retains a reference to the source gun instead.
		yield return null;
		PopulateProjectileEnemyPools();
		PopulateEffectsPools();
		CreatePoolFromRequest("Effects", poolEffects, false, true);

		// The projectile pool is built either way; parentEnemyProjectiles only adds
		// PoolParentToZone to it.
		if(!parentEnemyProjectiles)
			CreatePoolFromRequest("ProjectilesEnemy", poolProjectilesEnemy, false, false);
		else
			CreatePoolFromRequest("ProjectilesEnemy", poolProjectilesEnemy, false, false).AddComponent<PoolParentToZone>();
	}

	/// <summary>
	/// Duplicates are kept here: the first adds an entry with amount 1, and each repeat raises it
	/// by one, up to the projectile limit.
	/// </summary>
	public void AddEnemyProjectileToPools(Transform projectile)
	{
		if(projectile)
		{
			System.Array.Resize<Transform>(ref requestedEnemyProjectiles, requestedEnemyProjectiles.Length + 1);
			requestedEnemyProjectiles[requestedEnemyProjectiles.Length - 1] = projectile;
		}
	}

	/// <summary>
	/// Null effects are skipped. Requests only count in automatic mode, and only if they arrive
	/// before AutoGenerateLatePools runs.
	/// </summary>
	public void AddEffectToPools(Transform effect)
	{
		if(effect)
		{
			System.Array.Resize<Transform>(ref requestedEffects, requestedEffects.Length + 1);
			requestedEffects[requestedEffects.Length - 1] = effect;
		}
	}

    void Start()
    {
    	// Game master effect requests are appended as they are, with no merging of duplicates and
    	// no effects limit.
    	if(GameMasterObjectLookup.Instance().effectsPoolRequest.Length > 0)
    	{
	    	foreach(PoolRequest gmEffect in GameMasterObjectLookup.Instance().effectsPoolRequest)
	    	{
	   			System.Array.Resize<PoolRequest>(ref poolEffects, poolEffects.Length + 1);
	   			poolEffects[poolEffects.Length - 1] = gmEffect;
	    	}
    	}
    
   		// Manual mode builds all four pools at once from the inspector arrays. Unlike automatic
   		// mode, it places the EnemiesLocal pool under the player zone right away.
   		if(!manualPooling)
   		{
			StartCoroutine(AutoGeneratePools());
   		}
   		else
   		{
			CreatePoolFromRequest("Enemies", poolEnemies, false, false);
			CreatePoolFromRequest("EnemiesLocal", poolEnemiesLocal, true, false).AddComponent<PoolParentToZone>();
			if(!parentEnemyProjectiles)
				CreatePoolFromRequest("ProjectilesEnemy", poolProjectilesEnemy, false, false);
			else
				CreatePoolFromRequest("ProjectilesEnemy", poolProjectilesEnemy, false, false).AddComponent<PoolParentToZone>();
			CreatePoolFromRequest("Effects", poolEffects, false, true);
		}
    }

}
