using UnityEngine;
using Xunit;

public class SpawnTests : GameTest {
	[Fact]
	public void SpawnPointsSpawnFromThePoolAsTheZoneNearsCountAndChainTheirEnemies() {
		Transform fighter = GameScenes.Enemy(1000f, 100, 25), ace = GameScenes.Enemy(1000f, 500, 50);
		LevelSpawn behind = null;
		LevelController level = EnemyScenes.Play(l => {
			GameScenes.SpawnPoint(l, fighter, new Vector3(10f, 0f, 400f)).spawnObjectIfIntelCollected = ace;
			GameScenes.SpawnPoint(l, fighter, new Vector3(-10f, 0f, 700f)).spawnObjectIfIntelCollected = ace;
			behind = GameScenes.SpawnPoint(l, fighter, new Vector3(0f, 0f, -50f));
		});
		Host.Run(0.5f);
		Assert.True(behind == null);
		Assert.Empty(EnemyScenes.Spawned("Enemies"));

		Assert.True(Host.RunUntil(() => level.totalEnemies == 1, 10f));
		Assert.InRange(Global.playerZone.position.z, 100f, 110f);
		EnemyController first = Assert.Single(EnemyScenes.Spawned("Enemies")).GetComponent<EnemyController>();
		Assert.Equal(new Vector3(10f, 0f, 400f), first.transform.position);
		Assert.Equal(100, first.GetComponent<LevelAddScore>().amount);

		// intel of this level collected: the second point spawns its variant
		PlayerPrefs.SetInt("INTEL_COLLECTED_" + GameScenes.FirstLevel, 1);
		Assert.True(Host.RunUntil(() => level.totalEnemies == 2, 10f));
		EnemyController second = Global.lastEnemySpawn;
		Assert.Equal(500, second.GetComponent<LevelAddScore>().amount);
		Assert.Equal(new Vector3(-10f, 0f, 700f), second.transform.position);
		Assert.Same(first, second.chainChild);
		Assert.Same(second, first.chainParent);
		NoScriptErrors();
	}

	[Fact]
	public void GroupSpawnersSpawnTheirWavesAndTheShipTriggersADetailSpawn() {
		Transform fighter = GameScenes.Enemy(1000f, 100, 25), drone = GameScenes.Enemy(1000f, 10, 0);
		LevelController level = EnemyScenes.Play(l => {
			LevelSpawnMulti multi = GameScenes.Child<LevelSpawnMulti>(l.gameObject, "multi");
			multi.transform.position = new Vector3(0f, 0f, 400f);
			multi.spawnObject = fighter;
			multi.spawnCount = 3;
			LevelSpawnDetail detail = GameScenes.Child<LevelSpawnDetail>(l.gameObject, "detail");
			detail.transform.position = new Vector3(30f, 0f, 700f);
			detail.spawnObjects = new Transform[] { drone };
			detail.waitForTrigger = true;
			detail.spawnRepeat = 2;
			LevelTriggerSpawnDetail trigger = GameScenes.Child<LevelTriggerSpawnDetail>(l.gameObject, "detailTrigger");
			trigger.transform.position = new Vector3(0f, 0f, 300f);
			GameScenes.Add<BoxCollider>(trigger.gameObject).isTrigger = true;
			trigger.gameObject.GetComponent<BoxCollider>().size = new Vector3(400f, 10f, 10f);
			trigger.triggerObjects = new LevelSpawnDetail[] { detail };
		});
		Assert.True(Host.RunUntil(() => level.totalEnemies == 3, 10f));
		Transform[] wave = EnemyScenes.Spawned("Enemies");
		Assert.Equal(3, wave.Length);
		foreach (Transform t in wave) {
			Assert.InRange(t.position.x, -64f, 64f);
			Assert.InRange(t.position.z, 400f, 470f);
		}
		// each one spawned triggerOffset ahead of the zone as it moves on
		Assert.Equal(Global.playerZone.position.z + 300f, wave[2].position.z, 2);
		Host.Run(1f);
		Assert.Equal(3, EnemyScenes.Spawned("Enemies").Length);
		// the ship flies through the trigger: two drones at the detail point, not counted as level enemies
		Assert.True(Host.RunUntil(() => EnemyScenes.Spawned("Enemies").Length == 5, 6f));
		Assert.True(Global.playerShip.transform.position.z > 290f);
		Assert.Equal(new Vector3(30f, 0f, 700f), EnemyScenes.Spawned("Enemies")[4].position);
		Assert.Equal(3, level.totalEnemies);
		NoScriptErrors();
	}

	[Fact]
	public void CarrierReleasesItsEnemiesAtItsReleasePointsAndOnItsCurve() {
		Transform fighter = GameScenes.Enemy(1000f, 100, 25);
		Transform drone = GameScenes.Enemy(1000f, 10, 0);
		drone.gameObject.AddComponent<EnemyFollowBezier>().activateOnStart = false;
		drone.GetComponent<EnemyFollowBezier>().duration = 1f;
		Transform carrier = GameScenes.Enemy(1000f, 100, 25);
		carrier.GetComponent<EnemyController>().comboId = 2;
		GameScenes.Add<EnemyChainMaster>(carrier.gameObject);
		EnemyStrikerPlatform striker = GameScenes.Add<EnemyStrikerPlatform>(carrier.gameObject);
		striker.releasePoints = new GameObject[] { GameScenes.Child(carrier.gameObject, "left"), GameScenes.Child(carrier.gameObject, "right") };
		striker.releasePoints[0].transform.localPosition = new Vector3(-20f, 0f, 0f);
		striker.releasePoints[1].transform.localPosition = new Vector3(20f, 0f, 0f);
		striker.spawnOnRelease = new Transform[] { fighter, fighter };
		EnemySpawnOnCurve onCurve = GameScenes.Child<EnemySpawnOnCurve>(carrier.gameObject, "curveSpawn");
		onCurve.objectToSpawn = drone;
		onCurve.onStart = true;
		onCurve.setForKillOnChainMaster = true;
		onCurve.curve = GameScenes.Child<BezierSpline>(carrier.gameObject, "curve");
		onCurve.curve.points = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, -10f), new Vector3(0f, 0f, -20f), new Vector3(0f, 0f, -30f) };
		EnemyScenes.Play(l => GameScenes.SpawnPoint(l, carrier, new Vector3(0f, 0f, 400f)));

		Assert.True(Host.RunUntil(() => EnemyScenes.Spawned("Enemies").Length == 2, 5f));
		EnemyController carried = Global.lastEnemySpawn;
		Transform released = EnemyScenes.Spawned("Enemies")[1];
		Assert.Contains(released.GetComponent<EnemyController>(), carried.GetComponent<EnemyChainMaster>().killOnRequest);
		Assert.True(Host.RunUntil(() => EnemyScenes.Spawned("Enemies").Length == 4, 5f));
		Transform[] all = EnemyScenes.Spawned("Enemies");
		Assert.Equal(new Vector3(-20f, 0f, 400f), all[2].position);
		Assert.Equal(new Vector3(20f, 0f, 400f), all[3].position);
		Assert.False(carried.GetComponent<EnemyStrikerPlatform>().releasePoints[0].activeSelf);
		Assert.Equal(2, all[3].GetComponent<EnemyController>().comboId);
		Assert.Same(all[3].GetComponent<EnemyController>(), Global.lastEnemySpawn);
		Assert.Same(all[2].GetComponent<EnemyController>(), Global.lastEnemySpawn.chainChild);
		NoScriptErrors();
	}
}
