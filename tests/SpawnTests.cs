/*
 * Checks how level spawners put enemies into the Enemies pool and into the level's counts, combos
 * and chains. Spawn points, group spawners, a triggered detail spawner and a carrier are each
 * built inside Play. The tests wait for spawns through Next or RunUntil, then compare positions,
 * scores, combo ids, chain links and totalEnemies.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class SpawnTests : GameTest {
	[Fact]
	public void SpawnPointsSpawnFromThePoolAsTheZoneNearsCountAndChainTheirEnemies() {
		Transform fighter = Foe(1000f), ace = Enemy(1000f, 500, 50);
		LevelSpawn behind = null;
		LevelController level = Play(l => {
			// Both spawn points share the ace as their intel variant and combo id 2.
			foreach (LevelSpawn point in new LevelSpawn[] { SpawnPoint(l, fighter, new Vector3(10f, 0f, 400f)), SpawnPoint(l, fighter, new Vector3(-10f, 0f, 700f)) }) {
				point.spawnObjectIfIntelCollected = ace;
				point.enemyComboId = 2;
			}
			behind = SpawnPoint(l, fighter, new Vector3(0f, 0f, -50f));
			LevelComboController combo = l.GetComponent<LevelComboController>();
			// Combo 2 needs 2 kills, and only slot 2 keeps an effect.
			combo.enemiesRemaining = new int[] { 0, 3, 2 };
			combo.comboFx = new Transform[] { null, null, combo.comboFx[1] };
			combo.pools = new string[] { "Effects", "Effects", "Effects" };
		});
		Host.Run(0.5f);
		// The spawn point behind the zone is destroyed within half a second without spawning
		// anything.
		Assert.True(behind == null);
		Assert.Empty(Spawned("Enemies"));
		EnemyController first = Next(level, 1);
		// The first enemy spawns with the zone near 100: 400 minus the 300 that spawns run ahead
		// of the zone.
		Assert.InRange(Global.playerZone.position.z, 100f, 110f);
		Assert.Same(first.transform, Assert.Single(Spawned("Enemies")));
		Assert.Equal(new Vector3(10f, 0f, 400f), first.transform.position);
		Assert.Equal(100, first.GetComponent<LevelAddScore>().amount);
		// intel of this level collected: the second point spawns its variant
		PlayerPrefs.SetInt("INTEL_COLLECTED_" + FirstLevel, 1);
		EnemyController second = Next(level, 2);
		Assert.Equal(500, second.GetComponent<LevelAddScore>().amount);
		Assert.Equal(new Vector3(-10f, 0f, 700f), second.transform.position);
		// The second spawn is chained to the first, in both directions.
		Assert.Same(first, second.chainChild);
		Assert.Same(second, first.chainParent);
		// both enemies of the spawn points' combo 2 die: its effect
		first.InstantKill();
		second.InstantKill();
		// Both deaths complete combo 2, which spawns exactly one comboFx.
		Host.Run(0.1f);
		Assert.Equal(new string[] { "comboFx(Clone)" }, Names(Spawned("Effects")));
		NoScriptErrors();
	}

	[Fact]
	public void GroupSpawnersSpawnTheirWavesAndTheShipTriggersADetailSpawn() {
		Transform fighter = Foe(1000f), drone = Foe(1000f);
		LevelController level = Play(l => {
			LevelSpawnMulti multi = At<LevelSpawnMulti>(l, 0f, 400f);
			multi.spawnObject = fighter;
			// Three fighters, entering 0.2 s apart, all in combo 2.
			multi.spawnCount = 3;
			multi.delayEntrance = 0.2f;
			multi.enemyComboId = 2;
			LevelSpawnDetail detail = At<LevelSpawnDetail>(l, 30f, 700f);
			detail.spawnObjects = new Transform[] { drone };
			detail.waitForTrigger = true;
			detail.spawnRepeat = 2;
			LevelTriggerSpawnDetail trigger = At<LevelTriggerSpawnDetail>(l, 0f, 300f);
			trigger.triggerObjects = new LevelSpawnDetail[] { detail };
			BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(400f, 10f, 10f);
		});
		Next(level, 3);
		// each spawned within 64 to the side, triggerOffset ahead of the zone as it moves on
		Transform[] wave = Spawned("Enemies");
		Assert.InRange(wave[1].position.x, -64f, 64f);
		Assert.Equal(2, wave[0].GetComponent<EnemyController>().comboId);
		// The third one spawned 300 ahead of the zone's position.
		Assert.Equal(Global.playerZone.position.z + 300f, wave[2].position.z, 2);
		Host.Run(1f);
		// A second later there are still only three.
		Assert.Equal(3, Spawned("Enemies").Length);
		// the ship flies through the trigger: two drones at the detail point, not counted as level enemies
		Assert.True(Host.RunUntil(() => Spawned("Enemies").Length == 5, 6f));
		Assert.Equal(new Vector3(30f, 0f, 700f), Spawned("Enemies")[4].position);
		// The level counts only the three wave fighters.
		Assert.Equal(3, level.totalEnemies);
		NoScriptErrors();
	}

	[Fact]
	public void CarrierReleasesEnemiesAtItsPointsAndOnItsCurveAndItsDeathKillsItsChain() {
		Transform fighter = Foe(1000f), drone = Foe(1000f, typeof(EnemyFollowBezier));
		// The drone's bezier does not activate on start.
		drone.GetComponent<EnemyFollowBezier>().activateOnStart = false;
		Transform carrier = Foe(1000f, typeof(EnemyChainMaster), typeof(EnemyStrikerPlatform));
		EnemyController master = carrier.GetComponent<EnemyController>();
		master.comboId = 2;
		master.chainMaster = carrier.GetComponent<EnemyChainMaster>();
		// The carrier's death takes its kill chain down with it.
		master.chainMasterKillOnDeath = true;
		EnemyStrikerPlatform striker = carrier.GetComponent<EnemyStrikerPlatform>();
		striker.releasePoints = new GameObject[] { Child(carrier.gameObject, "left"), Child(carrier.gameObject, "right") };
		// The release points sit at local x 40·0 − 20 = −20 and 40·1 − 20 = 20.
		for (int i = 0; i < 2; i++) striker.releasePoints[i].transform.localPosition = new Vector3(40f * i - 20f, 0f, 0f);
		striker.spawnOnRelease = new Transform[] { fighter, fighter };
		EnemySpawnOnCurve onCurve = Child<EnemySpawnOnCurve>(carrier.gameObject, "curveSpawn");
		onCurve.objectToSpawn = drone;
		onCurve.onStart = onCurve.setForKillOnChainMaster = true;
		onCurve.curve = Child<BezierSpline>(carrier.gameObject, "curve");
		// The curve runs straight back, 30 behind the carrier.
		onCurve.curve.points = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, -10f), new Vector3(0f, 0f, -20f), new Vector3(0f, 0f, -30f) };
		Play(l => {
			SpawnPoint(l, carrier, new Vector3(0f, 0f, 400f));
			l.GetComponent<LevelComboController>().enemiesRemaining = new int[] { 0, 3, 3 };
		});

		// Two live: the carrier and the drone spawned on its curve.
		Assert.True(Host.RunUntil(() => Spawned("Enemies").Length == 2, 5f));
		// lastEnemySpawn here is the carrier; its striker and chain master are read from it below.
		EnemyController carried = Global.lastEnemySpawn;
		Transform onTheCurve = Spawned("Enemies")[1];
		Assert.True(Host.RunUntil(() => Spawned("Enemies").Length == 4, 5f));
		Transform[] all = Spawned("Enemies");
		Assert.Equal(new Vector3(-20f, 0f, 400f), all[2].position);
		Assert.Equal(new Vector3(20f, 0f, 400f), all[3].position);
		// A release point is deactivated once it has released its fighter.
		Assert.False(carried.GetComponent<EnemyStrikerPlatform>().releasePoints[0].activeSelf);
		Assert.Equal(2, all[3].GetComponent<EnemyController>().comboId);
		// The two released fighters share combo 2 and are chained to each other.
		Assert.Same(all[2].GetComponent<EnemyController>(), all[3].GetComponent<EnemyController>().chainChild);
		// the carrier's chain master takes the drone on its kill chain down with it
		carried.InstantKill();
		Host.Run(0.2f);
		Assert.False(onTheCurve.gameObject.activeSelf);
		// After the carrier's death, the drone is inactive and only the two released fighters
		// remain.
		Assert.Equal(2, Spawned("Enemies").Length);
		NoScriptErrors();
	}

	[Fact]
	public void ASpawnedObjectThatIsNoEnemyIsNotCounted() {
		// A plain crate prefab with no enemy components.
		LevelController level = Play(l => SpawnPoint(l, Host.Prefab("crate").transform, new Vector3(0f, 0f, 400f)));
		Assert.True(Host.RunUntil(() => Spawned("Enemies").Length == 1, 5f));
		// It spawns into the Enemies pool, but totalEnemies stays at 0.
		Assert.Equal(0, level.totalEnemies);
		NoScriptErrors();
	}
}
