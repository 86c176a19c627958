/*
 * Checks the PathologicalGames pools a level sets up and how the game's pool scripts use them.
 * Tests count inactive and live instances by pool name through Pooled and Spawned. They move or
 * trigger spawners to check where and when instances appear and go back to their pools.
 */
using UnityEngine;
using Xunit;
using PathologicalGames;
using static GameScenes;
using static TestScenes;

public class PoolTests : GameTest {
	/// <summary>
	/// Wraps one prefab and one count in the one-element array that the level cache and the effects
	/// pool request take.
	/// </summary>
	static PoolLevelCache.PoolRequest[] Request(Transform prefab, int amount) {
		return new PoolLevelCache.PoolRequest[] { new PoolLevelCache.PoolRequest { objectToPool = prefab, amount = amount } };
	}

	[Fact]
	public void LevelCacheBuildsPreloadedPoolsFromSpawnersAndRequestsAndAFullEffectsPoolRecyclesTheOldest() {
		Transform fighter = Foe(8f), local = Foe(8f);
		Transform blast = Host.Prefab("blast", typeof(PoolDespawnAfterTime)).transform, spark = Host.Prefab("spark").transform;
		blast.GetComponent<PoolDespawnAfterTime>().despawnFromPool = "Effects";
		PoolSpawn launcher = null;
		Play(l => {
			// Five spawn points for the same fighter, at z 3000 to 3004.
			for (int i = 0; i < 5; i++) SpawnPoint(l, fighter, new Vector3(0f, 0f, 3000f + i));
			SpawnPoint(l, local, new Vector3(0f, 0f, 3100f)).pool = "EnemiesLocal";
			GameMasterObjectLookup.Instance().effectsPoolRequest = Request(spark, 1);
			// Three PoolSpawns share the blast prefab. launcher is left pointing at the last one.
			for (int i = 0; i < 3; i++) (launcher = At<PoolSpawn>(l, 0f, 0f)).spawnObjects = new Transform[] { blast };
		});
		// four fighters at most from five spawn points; two blasts at most from three requests; all inactive
		Assert.Equal(4, Pooled("Enemies"));
		Assert.Equal(1, Pooled("EnemiesLocal"));
		// Two blasts plus the one requested spark make 3 in Effects.
		Assert.Equal(3, Pooled("Effects"));
		Assert.Empty(Spawned("Enemies"));
		Assert.Empty(Spawned("Effects"));
		// The EnemiesLocal pool hangs under the player zone.
		Assert.Same(Global.playerZone, PoolManager.Pools["EnemiesLocal"].transform.parent);

		// Fires the launcher three times, at x 10, 20 and 30, 0.1 s apart.
		for (int i = 1; i <= 3; i++) {
			launcher.transform.position = new Vector3(10f * i, 0f, 0f);
			launcher.StartCoroutine("Trigger");
			Host.Run(0.1f);
		}
		float[] xs = System.Array.ConvertAll(Spawned("Effects"), t => t.position.x);
		System.Array.Sort(xs);
		// Only the blasts at 20 and 30 are live. The full pool reused the oldest one, from x 10.
		Assert.Equal(new float[] { 20f, 30f }, xs);
		// After a second, PoolDespawnAfterTime has returned every blast, and the pooled count
		// stays at 3.
		Host.Run(1f);
		Assert.Empty(Spawned("Effects"));
		Assert.Equal(3, Pooled("Effects"));
		NoScriptErrors();
	}

	[Fact]
	public void ManualPoolsAndPoolScriptsSpawnTrackMatchAndDespawn() {
		Transform fighter = Foe(100000f, typeof(PoolDespawnAfterDistance));
		fighter.GetComponent<PoolDespawnAfterDistance>().distance = 50f;
		Transform glow = Host.Prefab("glow", typeof(PoolTrackOnSpawn)).transform, spark = Host.Prefab("spark", typeof(PoolDespawn)).transform;
		PoolSpawnBasic emitter = null;
		PoolSpawnMatch matcher = null;
		LevelController level = Play(l => {
			// Takes the level's first PoolLevelCache, including inactive children. Manual pooling
			// makes it build from these explicit requests.
			PoolLevelCache cache = l.GetComponentsInChildren<PoolLevelCache>(true)[0];
			cache.manualPooling = true;
			cache.poolEnemies = Request(fighter, 2);
			cache.poolEnemiesLocal = Request(Foe(8f), 1);
			SpawnPoint(l, fighter, new Vector3(60f, 0f, 400f));
			emitter = At<PoolSpawnBasic>(l, 0f, 0f);
			emitter.spawnObjects = new Transform[] { glow };
			emitter.setTrackerOnSpawn = true;
			matcher = At<PoolSpawnMatch>(l, 0f, 0f);
			matcher.spawnObjects = new Transform[] { spark, spark };
			matcher.matchPoint = new Transform[] { At(l.gameObject, 0f, 0f).transform, At(l.gameObject, 5f, 5f).transform };
		});
		// The Enemies pool holds exactly the 2 requested.
		Assert.Equal(2, Pooled("Enemies"));
		Assert.Same(Global.playerZone, PoolManager.Pools["EnemiesLocal"].transform.parent);

		emitter.StartCoroutine("Trigger");
		matcher.StartCoroutine("Trigger");
		Host.Step();
		Transform[] live = Spawned("Effects");
		Assert.Equal(new string[] { "glow(Clone)", "spark(Clone)", "spark(Clone)" }, Names(live));
		// The second spark sits on the second match point, (5, 0, 5).
		Assert.Equal(new Vector3(5f, 0f, 5f), live[2].position);
		emitter.transform.position = new Vector3(-20f, 0f, 30f);
		Host.Step();
		// The glow was spawned with a tracker, so it follows the emitter after the emitter moves.
		Assert.Equal(emitter.transform.position, live[0].position);
		live[1].GetComponent<PoolDespawn>().Trigger();
		// PoolDespawn's Trigger deactivates the spark at once.
		Assert.False(live[1].gameObject.activeSelf);

		// the fighter goes back to its pool once 50 behind the zone
		Transform passed = Next(level, 1).transform;
		Assert.True(Host.RunUntil(() => !passed.gameObject.activeSelf, 8f));
		// The fighter spawned at 400 goes back to its pool with the zone near 450, which is 50
		// behind it.
		Assert.InRange(Global.playerZone.position.z, 450f, 452f);
		NoScriptErrors();
	}

	[Fact]
	public void StartTriggeredSpawnersSpawnOnceWhenFirstActive() {
		Transform spark = Host.Prefab("spark").transform;
		// Off creates the host inactive under the played level, so the spawners first start at
		// Wake.
		GameObject host = Off(Play().gameObject, "spawners");
		PoolSpawn spawn = Add<PoolSpawn>(host);
		PoolSpawnMatch match = Add<PoolSpawnMatch>(host);
		spawn.spawnObjects = match.spawnObjects = new Transform[] { spark };
		// An empty matchPoint array.
		match.matchPoint = new Transform[0];
		spawn.startTriggered = match.startTriggered = true;
		Wake(host);
		Host.Step();
		// Each spawner spawns once when it first becomes active: 2 sparks.
		Assert.Equal(2, Spawned("Effects").Length);
		NoScriptErrors();
	}
}
