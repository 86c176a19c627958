/*
 * Tests what follows an enemy's death: score, credits and the HUD score digits, pooled wreck and
 * combo effects, and scrap the ship collects. It also covers hit flashes, health-point triggers,
 * exclusion from the tally, the Scorpion's released drones counted as kills, and a kamikaze
 * hurting the ship as it dies.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class EnemyDeathTests : GameTest {
	/// <summary>
	/// Reads the score counter by prepending each digit's mesh name, so the first digit in the
	/// array ends up rightmost.
	/// </summary>
	static string Digits() {
		string shown = "";
		foreach (Transform d in Global.hudScoreCounter.digits) shown = d.GetComponent<MeshFilter>().mesh.name + shown;
		return shown;
	}

	[Fact]
	public void ShotDownFighterScoresDropsScrapTheShipCollectsAndGoesBackToItsPool() {
		Transform scrap = Host.Prefab("scrap", typeof(InventoryController), typeof(SphereCollider)).transform;
		scrap.tag = "Inventory";
		scrap.GetComponent<SphereCollider>().isTrigger = true;
		// Collected scrap is worth 5 credits, so the 25 from the kill becomes 30 after pickup.
		scrap.GetComponent<InventoryController>().triggerOnCollectionIngame = On(Credits(scrap.gameObject, 5));
		PlayerScrapShoot wreck = Host.Prefab("wreck", typeof(PlayerScrapShoot)).GetComponent<PlayerScrapShoot>();
		wreck.scrap = new Transform[] { scrap };
		wreck.scrapScatter = 2f;
		Transform fighter = Enemy(8f, 100, 25);
		EnemyController enemy = fighter.GetComponent<EnemyController>();
		PoolSpawnBasic explode = fighter.gameObject.AddComponent<PoolSpawnBasic>();
		explode.spawnObjects = new Transform[] { wreck.transform };
		// Keeps the fighter's first two death triggers and adds the wreck spawn as a third.
		enemy.triggerOnDeath = On(enemy.triggerOnDeath[0], enemy.triggerOnDeath[1], explode);
		LevelController level = Play(l => {
			SpawnPoint(l, fighter, new Vector3(0f, 0f, 400f));
			// Combo 1 has one enemy left, so this fighter's death completes it and spawns the
			// combo effect.
			l.GetComponent<LevelComboController>().enemiesRemaining = new int[] { 0, 1 };
		});
		Assert.Equal("000000", Digits());
		Assert.True(Host.RunUntil(() => level.destroyedEnemies == 1, 10f));
		// Records where the fighter died so the combo effect's position can be compared with it.
		Vector3 deathSpot = Global.lastEnemySpawn.transform.position;
		Host.Run(0.1f);
		Assert.Empty(Spawned("Enemies"));
		Assert.Equal(100, level.levelScore);
		Assert.Equal("000100", Digits());
		Assert.Equal(25, level.levelCredits);
		// the wreck (pooled by its request) and, as the last of combo 1 died, the combo effect
		Transform[] effects = Spawned("Effects");
		Assert.Equal(new string[] { "wreck(Clone)", "comboFx(Clone)" }, Names(effects));
		Assert.Equal(deathSpot, effects[1].position);
		Transform dropped = Assert.Single(Spawned("Inventory"));
		// the ship flies over it: collected, its credits counted, back in its own pool
		Assert.True(Host.RunUntil(() => !dropped.gameObject.activeSelf, 3f));
		// The collected scrap ends up under the Inventory pool's transform, so it was despawned
		// rather than destroyed.
		Assert.Same(PathologicalGames.PoolManager.Pools["Inventory"].transform, dropped.parent);
		Assert.Equal(30, level.levelCredits);
		NoScriptErrors();
	}

	[Fact]
	public void DamageDownToNoHealthKillsHitsFlashHealthPointsTriggerAndExcludedKillsAreNotTallied() {
		Transform brute = Foe(10f);
		EnemyController prefab = brute.GetComponent<EnemyController>();
		// Excluded from the tally, its death leaves destroyedEnemies at 0; flashSecondaryMaterial
		// makes a hit put hitMaterial in the second material slot briefly.
		prefab.excludeFromEnemyTally = prefab.flashSecondaryMaterial = true;
		prefab.validRenderers = new Renderer[] { Add<MeshRenderer>(brute.gameObject) };
		prefab.validRenderers[0].sharedMaterials = new Material[2];
		Material hit = prefab.hitMaterial = new Material(prefab.validRenderers[0].sharedMaterial);
		prefab.healthPointTriggerEvents = new EnemyController.HealthPointTriggerEvent[] { new EnemyController.HealthPointTriggerEvent {
			healthThreshold = 5f, triggerScripts = On(Credits(brute.gameObject, 7)) } };
		LevelController level = Play(l => SpawnPoint(l, brute, new Vector3(60f, 0f, 400f)));
		EnemyController enemy = Next(level, 1);
		enemy.Damage(5f, null);
		Assert.Same(hit, enemy.validRenderers[0].sharedMaterials[1]);
		Host.Run(0.2f);
		Assert.NotSame(hit, enemy.validRenderers[0].sharedMaterials[1]);
		Assert.Equal(0, level.levelCredits);
		// down to 0: the trigger below 5 fires, and it dies
		enemy.Damage(5f, null);
		Host.Run(0.2f);
		Assert.False(enemy.gameObject.activeSelf);
		// The 32 includes the 7 from the health-point trigger that fires once health drops below
		// 5.
		Assert.Equal(32, level.levelCredits);
		Assert.Equal(0, level.destroyedEnemies);
		NoScriptErrors();
	}

	[Fact]
	public void ScorpionsUnreleasedKillsReachTheTallyAndAKamikazeHurtsTheShipAsItDies() {
		Transform drone = Foe(100000f), scorpion = Foe(100000f, typeof(EnemyScorpionRelease));
		EnemyScorpionRelease release = scorpion.GetComponent<EnemyScorpionRelease>();
		release.releasePoints = new GameObject[] { Child(scorpion.gameObject, "a"), Child(scorpion.gameObject, "b") };
		release.spawnEnemy = new Transform[] { drone, drone };
		release.animationClip = new string[] { "releaseA", "releaseB" };
		release.animationMesh = Animated(scorpion.gameObject, release.animationClip);
		release.addToKillTally = true;
		release.delayStart = 0.5f;
		EnemyController prefab = scorpion.GetComponent<EnemyController>();
		prefab.triggerOnDeath = On(prefab.triggerOnDeath[0], release);
		Transform kamikaze = Foe(100000f, typeof(EnemySelfDestruct));
		kamikaze.GetComponent<EnemySelfDestruct>().damage = 40f;
		LevelController level = Play(l => {
			SpawnPoint(l, scorpion, new Vector3(60f, 0f, 400f));
			SpawnPoint(l, kamikaze, new Vector3(0f, 0f, 600f));
		});
		EnemyController stinger = Next(level, 1);
		Assert.True(Host.RunUntil(() => Spawned("Enemies").Length == 3, 2f));
		// 12 kills in all: the scorpion and the 2 released drones leave 10 to tally at its death
		stinger.InstantKill();
		Host.Step();
		Assert.Equal(11, level.destroyedEnemies);
		Assert.Equal(11, level.totalEnemies);

		// The twelfth kill is the kamikaze dying, and the ship's health falling below 100 shows
		// its self-destruct damage reached the ship.
		Assert.True(Host.RunUntil(() => level.destroyedEnemies == 12, 10f));
		Assert.True(Global.playerShip.currentHealth < 100f);
		Host.Run(0.2f);
		// Two enemies remain after the kamikaze, the released drones.
		Assert.Equal(2, Spawned("Enemies").Length);
		// spawned again from its pool: it releases its drones and tallies as before
		stinger = PathologicalGames.PoolManager.Pools["Enemies"].Spawn(scorpion).GetComponent<EnemyController>();
		Host.Run(1.5f);
		stinger.InstantKill();
		Host.Step();
		// The respawned scorpion's death adds the same 11 again: 12 + 11 = 23.
		Assert.Equal(23, level.destroyedEnemies);
		NoScriptErrors();
	}
}
