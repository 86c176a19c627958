// Stand-in for the PoolManager asset (namespace PathologicalGames: PoolManager, SpawnPool, PrefabPool).
// A small working replacement written for this project from how the game's scripts call it;
// it is not the vendor's code. Culling settings are kept as data only.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool = Find(poolName);
				if (pool == null)
					throw new KeyNotFoundException("No SpawnPool named '" + poolName + "'");
				return pool;
			}
		}

		public bool ContainsKey(string poolName)
		{
			return Find(poolName) != null;
		}

		// Adds a SpawnPool component to owner and registers it under poolName (replacing any earlier one).
		public SpawnPool Create(string poolName, GameObject owner)
		{
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			Add(pool);
			return pool;
		}

		internal void Add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool current;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out current) && object.ReferenceEquals(current, pool))
				pools.Remove(pool.poolName);
		}

		// A destroyed pool (== null under UnityEngine.Object's ==) counts as absent.
		SpawnPool Find(string poolName)
		{
			SpawnPool pool;
			if (poolName == null || !pools.TryGetValue(poolName, out pool))
				return null;
			if (pool == null)
			{
				pools.Remove(poolName);
				return null;
			}
			return pool;
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount;
		public bool limitInstances;
		public int limitAmount = 100;
		public bool limitFIFO;
		public bool cullDespawned;
		public int cullAbove = 50;
		public int cullDelay = 60;
		public bool _logMessages;

		internal readonly List<Transform> spawned = new List<Transform>();   // oldest spawned first
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}

		public override string ToString()
		{
			return "PrefabPool(" + (prefab != null ? prefab.name : "null") + ")";
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		class Item
		{
			public PrefabPool pool;
			public bool spawned;
			public int serial;   // bumped on every spawn, so a delayed despawn only hits the spawn it was meant for
		}

		readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
		readonly Dictionary<Transform, Item> items = new Dictionary<Transform, Item>(ReferenceEqualityComparer.Instance);
		int serialCounter;

		void Awake()
		{
			if (!string.IsNullOrEmpty(poolName))
				PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			if (prefab == null)
			{
				Debug.Log("SpawnPool " + poolName + ": Spawn called with no prefab");
				return null;
			}
			PrefabPool pp = FindPrefabPool(prefab) ?? CreatePrefabPool(new PrefabPool(prefab));
			DropDestroyed(pp);

			Transform inst = null;
			if (pp.despawned.Count > 0)
			{
				inst = pp.despawned[pp.despawned.Count - 1];
				pp.despawned.RemoveAt(pp.despawned.Count - 1);
			}
			else if (pp.limitInstances && pp.spawned.Count >= pp.limitAmount)
			{
				if (!pp.limitFIFO || pp.spawned.Count == 0)
				{
					if (pp._logMessages)
						Debug.Log("SpawnPool " + poolName + ": limit reached for " + prefab.name);
					return null;
				}
				inst = pp.spawned[0];
				Despawn(inst);
				pp.despawned.Remove(inst);
			}
			else
			{
				inst = Object.Instantiate(prefab, pos, rot) as Transform;
				if (inst == null)
					return null;
				inst.parent = transform;
				pp.spawned.Add(inst);
				items[inst] = new Item { pool = pp, spawned = true, serial = ++serialCounter };
				return inst;
			}

			// Reuse a despawned instance: mark it spawned first, then place and activate it (OnEnable, not Awake).
			Item item = items[inst];
			item.spawned = true;
			item.serial = ++serialCounter;
			pp.spawned.Add(inst);
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (instance == null)
				return;
			Item item;
			if (!items.TryGetValue(instance, out item) || !item.spawned)
			{
				Debug.Log("SpawnPool " + poolName + ": " + instance.name + " is not a spawned instance of this pool; not despawned");
				return;
			}
			item.spawned = false;
			item.pool.spawned.Remove(instance);
			item.pool.despawned.Add(instance);
			instance.gameObject.SetActive(false);
		}

		public void Despawn(Transform instance, float seconds)
		{
			if (seconds > 0f)
			{
				Item item;
				int serial = (instance != null && items.TryGetValue(instance, out item)) ? item.serial : 0;
				StartCoroutine(DespawnAfter(instance, seconds, serial));
			}
			else
				Despawn(instance);
		}

		IEnumerator DespawnAfter(Transform instance, float seconds, int serial)
		{
			yield return new WaitForSeconds(seconds);
			Item item;
			// Skip if it was despawned (and maybe respawned) in the meantime.
			if (instance != null && items.TryGetValue(instance, out item) && (!item.spawned || item.serial != serial))
				yield break;
			Despawn(instance);
		}

		// Registers a PrefabPool and preloads its instances: made live (Awake, OnEnable), then despawned inactive.
		// A second PrefabPool for a prefab this pool already holds is ignored and the existing one returned.
		public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
		{
			if (prefabPool == null || prefabPool.prefab == null)
				return null;
			PrefabPool existing = FindPrefabPool(prefabPool.prefab);
			if (existing != null)
				return existing;
			prefabPools.Add(prefabPool);

			int count = prefabPool.limitInstances ? Mathf.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
			if (count <= 0)
				return prefabPool;
			Transform prefab = prefabPool.prefab;
			for (int i = 0; i < count; i++)
			{
				Transform inst = Object.Instantiate(prefab, prefab.position, prefab.rotation) as Transform;
				if (inst == null)
					break;
				inst.parent = transform;
				prefabPool.despawned.Add(inst);
				items[inst] = new Item { pool = prefabPool, spawned = false };
				inst.gameObject.SetActive(false);
			}
			return prefabPool;
		}

		PrefabPool FindPrefabPool(Transform prefab)
		{
			foreach (PrefabPool pp in prefabPools)
				if (object.ReferenceEquals(pp.prefab, prefab))
					return pp;
			return null;
		}

		// Instances destroyed by someone else are dropped when met.
		void DropDestroyed(PrefabPool pp)
		{
			pp.spawned.RemoveAll(IsGone);
			pp.despawned.RemoveAll(IsGone);
		}

		bool IsGone(Transform t)
		{
			if (t != null)
				return false;
			if ((object)t != null)
				items.Remove(t);
			return true;
		}
	}
}
