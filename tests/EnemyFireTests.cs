/*
 * Drives enemy weapons through play and checks what they put into the ProjectilesEnemy pool. It
 * covers the timing and shot limit of EnemyFire, gunners that start out of step, the angles of the
 * simple and interpolated firers, a sweep that must fire again after a stop, and how single enemy
 * projectiles hurt the ship or end. Each test builds its foe or bullet and starts the level with
 * Play or arms a resting ship. It then moves the Host clock on by fixed spans or until a condition
 * holds, and ends by requiring that no script threw.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class EnemyFireTests : GameTest {
	[Fact]
	public void GunnerFiresPooledBulletsAtItsRateUpToItsLimitAndTheyHurtTheShip() {
		Transform gunner = Foe(100000f, typeof(EnemyFire));
		EnemyFire fire = gunner.GetComponent<EnemyFire>();
		// Two shots in all; the closing checks count on no third hit ever landing.
		fire.fireLimit = 2;
		// An angle of 180 turns the single spot back, so the bullet heads from the spawn point
		// toward the ship.
		fire.spawnSpots = new EnemyFire.ProjectileSpawn[] { new EnemyFire.ProjectileSpawn { projectile = Bullet(150f), spawnSpotAngle = 180f } };
		LevelController level = Play(l => SpawnPoint(l, gunner, new Vector3(0f, 0f, 700f)));
		// the pool holds one bullet per request: one gunner, one spot
		Assert.Equal(1, Pooled("ProjectilesEnemy"));
		Next(level, 1);
		// No bullet within 0.4 s but exactly one by 0.6 s pins the first shot inside that window.
		Host.Run(0.4f);
		Assert.Empty(Spawned("ProjectilesEnemy"));
		Host.Run(0.2f);
		Transform bullet = Assert.Single(Spawned("ProjectilesEnemy"));
		// The bullet starts at the spawn point, z 700, and may have moved at most 20 units toward
		// the ship.
		Assert.InRange(bullet.position.z, 680f, 700f);

		VehicleShipController ship = Global.playerShip;
		Assert.True(Host.RunUntil(() => ship.currentHealth < 100f, 3f));
		// Each hit costs 5: 100 to 95 here, 95 to 90 after the second shot.
		Assert.Equal(95f, ship.currentHealth);
		// One step after the hit, the bullet is inactive again, back in the pool.
		Host.Step();
		Assert.False(bullet.gameObject.activeSelf);
		// the one pooled bullet comes again for the second and last shot
		Assert.True(Host.RunUntil(() => ship.currentHealth < 95f, 3f));
		// Two more seconds with no further loss show that fireLimit 2 stopped the gunner.
		Host.Run(2f);
		Assert.Equal(90f, ship.currentHealth);
		Assert.Empty(Spawned("ProjectilesEnemy"));
		Assert.Equal(1, Pooled("ProjectilesEnemy"));
		NoScriptErrors();
	}

	[Fact]
	public void GunnersWithARandomStartDelayFireOutOfStep() {
		Transform gunner = Foe(100000f, typeof(EnemyFire));
		EnemyFire fire = gunner.GetComponent<EnemyFire>();
		// Each gunner waits 0.1 s plus a random extra of up to 1 s, and the test expects the two
		// copies to draw different extras.
		fire.startDelay = 0.1f;
		fire.randomStartDelay = 1f;
		fire.spawnSpots = new EnemyFire.ProjectileSpawn[] { new EnemyFire.ProjectileSpawn { projectile = Bullet(0f) } };
		Play(l => {
			SpawnPoint(l, gunner, new Vector3(-30f, 0f, 400f));
			SpawnPoint(l, gunner, new Vector3(30f, 0f, 400f));
		});
		// At the first moment any bullet exists there must be just one, so the two gunners did not
		// fire in the same frame.
		Assert.True(Host.RunUntil(() => Spawned("ProjectilesEnemy").Length > 0, 5f));
		Assert.Single(Spawned("ProjectilesEnemy"));
		NoScriptErrors();
	}

	[Fact]
	public void SimpleAndInterpolatedFirersSpawnTheirBulletsAtTheirAngles() {
		Transform turret = Foe(100000f, typeof(CommonSimpleFireProjectile)), still = Bullet(0f);
		CommonSimpleFireProjectile simple = turret.GetComponent<CommonSimpleFireProjectile>();
		// fireOnStart with two repeats and no delay gives two volleys from both spots, the four
		// bullets that open the expected list.
		simple.fireOnStart = true;
		simple.repeatFireTimes = 2;
		simple.delayBetweenFires = 0f;
		simple.spawns = new CommonSimpleFireProjectile.ProjectileSpawn[] {
			new CommonSimpleFireProjectile.ProjectileSpawn { projectile = still, spawnOffset = new Vector3(-5f, 0f, 0f), spawnAngle = 170f },
			new CommonSimpleFireProjectile.ProjectileSpawn { projectile = still, spawnAngle = 190f } };
		// The sweep is a child of the turret, so it spawns from the same point, x 0.
		CommonFireProjectileInterped sweep = Child<CommonFireProjectileInterped>(turret.gameObject, "sweep");
		sweep.fireOnStart = true;
		sweep.delayBetweenFires = 0.3f;
		sweep.angleStart = 90f;
		sweep.angleEnd = 270f;
		sweep.spawns = new CommonFireProjectileInterped.ProjectileSpawn[] { new CommonFireProjectileInterped.ProjectileSpawn { projectile = Bullet(0f) } };
		LevelController level = Play(l => SpawnPoint(l, turret, new Vector3(0f, 0f, 400f)));
		Next(level, 1);
		Host.Run(1.5f);
		// two shots of both spots, then the sweep every 0.3 of its curve: at 0.32, 0.64, 0.96 of 90..270
		string[] seen = System.Array.ConvertAll(Spawned("ProjectilesEnemy"), b => b.position.x + "@" + Mathf.Round(b.eulerAngles.y));
		// Each entry is the spot's x offset (-5 or 0) and the rounded aim; a sweep shot at
		// fraction f aims at 90 + f × 180, e.g. 0.32 gives 147.6, shown as 148.
		Assert.Equal(new string[] { "-5@170", "0@190", "-5@170", "0@190", "0@148", "0@205", "0@263" }, seen);
		NoScriptErrors();
	}

	[Fact]
	public void AnInterpolatedFirerFiresAgainAfterAStopAndAfterBeingSwitchedOffMidVolley() {
		ArmedAtRest();
		CommonFireProjectileInterped sweep = At<CommonFireProjectileInterped>(Global.levelController, 0f, Zone + 300f);
		sweep.spawns = new CommonFireProjectileInterped.ProjectileSpawn[] { new CommonFireProjectileInterped.ProjectileSpawn { projectile = Bullet(0f) } };
		// Stop halts the sweep; a fresh Fire coroutine must then produce bullets again.
		sweep.Stop();
		sweep.StartCoroutine("Fire");
		Host.Run(0.5f);
		int fired = Spawned("ProjectilesEnemy").Length;
		Assert.True(fired > 0);
		// Switching the object off stops its coroutines in Unity; after it is back on, a new Fire
		// must add bullets beyond the first count.
		sweep.gameObject.SetActive(false);
		sweep.gameObject.SetActive(true);
		sweep.StartCoroutine("Fire");
		Host.Run(0.5f);
		Assert.True(Spawned("ProjectilesEnemy").Length > fired);
		NoScriptErrors();
	}

	[Fact]
	public void AGlideSpaceTrackerThatReachesTheShipHurtsItOnce() {
		VehicleShipController ship = ArmedAtRest();
		Transform bullet = Bullet(1f);
		ProjectileEnemyController tracker = bullet.GetComponent<ProjectileEnemyController>();
		// Full tracking toward a glide-space point 30 units ahead of the ship sends the tracker
		// into the ship.
		tracker.trackGlideSpaceVector = true;
		tracker.trackAmount = 1f;
		tracker.despawnDelayTime = 0.5f;
		Global.playerGlideSpaceVector = ship.transform.position + new Vector3(0f, 0f, 30f);
		tracker = PathologicalGames.PoolManager.Pools["ProjectilesEnemy"].Spawn(bullet).GetComponent<ProjectileEnemyController>();
		// No sender is passed, only the target and a zero second argument.
		tracker.Fire(Global.playerGlideSpaceVector, 0f, null);
		// The hit must come within 0.2 s; the health read then must not drop again during the 0.4
		// s that follow, inside the 0.5 s despawn delay, so the tracker hurts once.
		Assert.True(Host.RunUntil(() => ship.currentHealth < 100f, 0.2f));
		float health = ship.currentHealth;
		Host.Run(0.4f);
		Assert.Equal(health, ship.currentHealth);
		NoScriptErrors();
	}

	[Fact]
	public void ABulletOfADeadSenderEndsOnceThroughItsDespawnDelay() {
		ArmedAtRest();
		Transform bullet = Bullet(100f);
		ProjectileEnemyController shot = bullet.GetComponent<ProjectileEnemyController>();
		// The short maxDistance ends the flight early, and the 0.5 s despawn delay follows.
		shot.maxDistance = 10f;
		shot.despawnDelayTime = 0.5f;
		shot.deathEffect = Host.Prefab("burst").transform;
		// The sender is an EnemyController on an object made with Off, the dead sender the test's
		// name refers to.
		EnemyController dead = Off(Global.levelController.gameObject, "dead").AddComponent<EnemyController>();
		shot = PathologicalGames.PoolManager.Pools["ProjectilesEnemy"].Spawn(bullet).GetComponent<ProjectileEnemyController>();
		shot.Fire(new Vector3(0f, 0f, Zone + 300f), 0f, dead);
		// The burst count read 0.2 s in must not grow over the next 0.2 s, so the death effect is
		// spawned once and not again through the delay.
		Host.Run(0.2f);
		int bursts = Spawned("Effects").Length;
		Host.Run(0.2f);
		Assert.Equal(bursts, Spawned("Effects").Length);
		NoScriptErrors();
	}
}
