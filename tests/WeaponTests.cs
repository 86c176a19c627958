/*
 * Tests weapons end to end in a flown level. Each test builds weapon and projectile prefabs,
 * registers them with GlobalWith, plays or parks the ship and arms it. Results are read from the
 * level score, enemy health, the Projectiles pool and the spawned counts. Enemies made with 100 as
 * their second argument are waited on at 100 score per kill.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class WeaponTests : GameTest {
	static ProjectileController[] Projectiles() {
		// Passing true includes inactive children, so despawned pooled projectiles are counted
		// too.
		return PathologicalGames.PoolManager.Pools["Projectiles"].GetComponentsInChildren<ProjectileController>(true);
	}

	[Fact]
	public void TheSavedWeaponsSpawnAndFireOnePooledProjectileAgainAndAgain() {
		Transform laser = Weapon("Laser", Projectile(4f), 0.9f);
		laser.GetComponent<WeaponFireProjectile>().spawnSpots[0].poolAmount = 1; // one projectile serves every shot
		// This saved choice is expected to make Laser the primary weapon, even though Blaster is
		// listed first.
		PlayerPrefs.SetString("GRAGE_USET_PrimaryWeapon", "Laser");
		GlobalWith(new Transform[] { Weapon("Blaster", Projectile(4f), 0.15f), laser });
		Play(level => SpawnPoint(level, Enemy(10f, 100, 25), new Vector3(0f, 0f, 400f)));
		VehicleShipController.Weapons weapons = Global.playerShip.weapons;
		Assert.Equal("Laser", weapons.primaryWeapon.GetComponent<InventoryController>().itemName);
		Assert.Equal("Pulse", weapons.supportWeapon.GetComponent<InventoryController>().itemName);
		Assert.Equal("Missile", weapons.secondaryWeapon.GetComponent<InventoryController>().itemName);
		Assert.Same(Global.playerShip.transform, weapons.primaryWeapon.transform.parent);
		Host.Run(3f);
		// After 3 s unarmed, the pool must hold exactly one projectile, and it must be inactive.
		ProjectileController projectile = Assert.Single(Projectiles());
		Assert.False(projectile.gameObject.activeSelf);

		ArmWeapons();
		Assert.True(Host.RunUntil(() => Global.levelController.levelScore == 100, 4f));
		// The enemy spawns at z 400, so the kill must come while the ship is still short of z 370.
		Assert.True(Global.playerZone.position.z < 370f, "shot down before the ship rammed it");
		Assert.False(projectile.gameObject.activeSelf);
		// The same single projectile becoming active again shows it is reused rather than
		// replaced.
		Assert.True(Host.RunUntil(() => projectile.gameObject.activeSelf, 1f));
		Assert.Single(Projectiles());
		NoScriptErrors();
	}

	// the given primary weapon, enemies of that health spawned at the given places, weapons armed
	static void FlyArmed(Transform primary, float health, params Vector3[] enemies) {
		GlobalWith(new Transform[] { primary });
		Play(level => {
			foreach (Vector3 at in enemies) SpawnPoint(level, Enemy(health, 100, 25), at);
		});
		ArmWeapons();
	}

	[Fact]
	public void ASwiftProjectileFollowsItsSplineToTheLastSpawnedEnemy() {
		Transform swift = Projectile(6f);
		ProjectileController projectile = swift.GetComponent<ProjectileController>();
		// With speed zero, the test relies on the swift track to carry the projectile to the enemy
		// at x 80.
		projectile.speed = 0f;
		projectile.projectileLifespan = 3f;
		ProjectileSwiftTrack track = Add<ProjectileSwiftTrack>(swift.gameObject);
		track.projectileController = projectile;
		track.duration = 0.6f;
		track.randomizeVector = new Vector3(50f, 0f, 0f);
		track.spline = Child<BezierSpline>(swift.gameObject, "spline");
		track.spline.points = new Vector3[4];
		track.projectileBase = Child<SphereCollider>(swift.gameObject, "base").transform;
		track.projectileBase.tag = "ProjectilePlayer";
		track.projectileBase.collider.isTrigger = true;
		track.lookForward = true;
		Transform weapon = Weapon("Seeker", swift, 0.5f);
		weapon.GetComponent<WeaponFireProjectile>().swiftProjectile = true;
		FlyArmed(weapon, 10f, new Vector3(80f, 0f, 400f));
		Host.Run(0.2f);
		foreach (ProjectileController live in System.Array.FindAll(Projectiles(), p => p.gameObject.activeSelf))
			Assert.True(live.GetComponent<ProjectileSwiftTrack>().projectileBase.forward.z > 0.5f, "faces along its path");
		Assert.True(Host.RunUntil(() => Global.levelController.levelScore == 100, 3f));
		NoScriptErrors();
	}

	[Fact]
	public void ARaytraceBeamDamagesTheEnemyOnItsLineAndTheStatsShowItsRatings() {
		GameObject railgun = Host.Prefab("Railgun", typeof(InventoryController), typeof(WeaponFireRaytrace));
		railgun.GetComponent<InventoryController>().itemName = "Railgun";
		WeaponFireRaytrace fire = railgun.GetComponent<WeaponFireRaytrace>();
		fire.fireRate = 0.1f;
		fire.audioFire = Sound(railgun, "audioFire");
		ProjectileHitscanController beam = Child<ProjectileHitscanController>(railgun, "beam");
		beam.damage = 3f;
		beam.randomDisplay = false;
		fire.beams = new ProjectileHitscanController[] { beam };
		railgun.GetComponent<WeaponController>().fireScripts = On(fire);
		// Only the enemy at x 0 lies on the beam's line; one kill gives 100 score, and the enemy
		// held in lastEnemySpawn must keep its full 10 health.
		FlyArmed(railgun.transform, 10f, new Vector3(0f, 0f, 400f), new Vector3(40f, 0f, 420f));
		Assert.True(Host.RunUntil(() => Global.levelController.levelScore == 100, 3f));
		Assert.True(Global.playerZone.position.z < 370f, "killed before the ship rammed it");
		Assert.Equal(10f, Global.lastEnemySpawn.currentHealth);

		GameObject stats = Root("weaponStats");
		HudWeaponStats display = Stats(stats, true);
		Wake(stats);
		Global.inventoryIndex.currentInventorySelected = railgun.GetComponent<InventoryController>();
		Host.Run(2f);
		Assert.Equal("Railgun", display.displayName.text);
		// The last argument is a decimal precision: the damage bar must round to 1 at one place,
		// and the fire-rate bar must round to 0.16 at two places.
		Assert.Equal(1f, display.displayDamageBar.localScale.y, 1);
		Assert.Equal(0.16f, display.displayFirerateBar.localScale.y, 2);
		NoScriptErrors();
	}

	[Fact]
	public void WeaponsSwitchedOffAndOnAgainKeepTheirFireRate() {
		Transform shot = Projectile(4f);
		shot.GetComponent<ProjectileController>().projectileLifespan = 9f;
		GameObject railgun = Host.Prefab("Railgun", typeof(InventoryController), typeof(WeaponFireRaytrace));
		WeaponFireRaytrace fire = railgun.GetComponent<WeaponFireRaytrace>();
		fire.fireRate = 1f;
		fire.audioFire = Sound(railgun, "audioFire");
		fire.beams = new ProjectileHitscanController[] { Child<ProjectileHitscanController>(railgun, "beam") };
		railgun.GetComponent<WeaponController>().fireScripts = On(fire);
		GlobalWith(new Transform[] { Weapon("Slow", shot, 1f) }, railgun.transform);
		VehicleShipController ship = ArmedAtRest();
		EnemyController target = Enemy(At(Global.levelController.gameObject, ship.transform.position.x, ship.transform.position.z + 50f), 100f);
		Add<SphereCollider>(target.gameObject).gameObject.layer = 11;
		target.ignoreHits = true; // the beams hit it, the projectiles fly through
		Host.Run(0.5f);
		int shots = Spawned("Projectiles").Length;
		float health = target.currentHealth;
		// The firing loop is switched off and on again, and both weapons use a fire rate of 1.
		ship.DisableWeaponFiringLoopNoShield();
		ship.ActivateWeaponFiringLoop();
		Host.Run(1.9f); // a shot as they come on and one a second later, from each
		// Exactly two new projectiles and exactly one unit of health lost are expected; any extra
		// or missing shot after the restart changes these numbers.
		Assert.Equal(shots + 2, Spawned("Projectiles").Length);
		Assert.Equal(health - 1f, target.currentHealth);
		NoScriptErrors();
	}

	[Fact]
	public void AZapChainDamagesTheEnemiesChainedToTheOneHit() {
		Transform zapper = Projectile(4f);
		zapper.GetComponent<ProjectileController>().despawnOnExit = false; // stays live while the zap walks the chain
		ProjectileTriggerZapChain zap = Add<ProjectileTriggerZapChain>(zapper.gameObject);
		// Each of the three enemies has 4 health, and 5 zap damage kills one, so reaching 300
		// score means one hit plus the chain killed all three.
		zap.zapCount = 3;
		zap.zapDamage = 5f;
		zap.childLineRenderer = Child<LineRenderer>(zapper.gameObject, "zapLine");
		zapper.GetComponent<ProjectileController>().triggerOnHitEnemy = On(zap);
		FlyArmed(Weapon("Zapper", zapper, 0.5f), 4f,
			new Vector3(60f, 0f, 400f), new Vector3(-60f, 0f, 410f), new Vector3(0f, 0f, 420f));
		Assert.True(Host.RunUntil(() => Global.levelController.levelScore == 300, 3f));
		NoScriptErrors();
	}

	[Fact]
	public void AZapChainFromItsOriginZapsItsOneEnemy() {
		ArmedAtRest();
		// The foe is placed 100 units past the zone and stored as lastEnemySpawn; a zap from the
		// zone's origin must hurt it within 0.1 s with no projectile fired.
		EnemyController foe = Global.lastEnemySpawn = Enemy(At(Global.levelController.gameObject, 0f, Zone + 100f), 100f);
		float health = foe.currentHealth;
		ProjectileTriggerZapChain zap = At<ProjectileTriggerZapChain>(Global.levelController, 0f, Zone);
		zap.zapFromOrigin = true;
		zap.childLineRenderer = Add<LineRenderer>(zap.gameObject);
		Host.Run(0.1f);
		Assert.True(foe.currentHealth < health);
		NoScriptErrors();
	}

	[Fact]
	public void AProjectileLeftLiveAfterItsLifespanSpawnsItsEndEffectsOnce() {
		Transform shot = Projectile(4f);
		ProjectileController projectile = shot.GetComponent<ProjectileController>();
		projectile.projectileLifespan = 0.5f;
		projectile.despawnOnExit = false;
		// The lifespan ends at 0.5 s and the run lasts 1 s, during which exactly one Effects spawn
		// is allowed.
		projectile.alwaysSpawnEndEffects = true;
		projectile.spawnOnDeath = new Transform[] { Host.Prefab("endFx").transform };
		GlobalWith(new Transform[] { Weapon("Flare", shot, 20f) });
		ArmedAtRest();
		Host.Run(1f);
		Assert.Single(Spawned("Effects"));
		NoScriptErrors();
	}

	[Fact]
	public void AReboundableProjectileBouncesOffAReboundAndAnotherEndsThere() {
		Transform bouncer = Projectile(4f);
		bouncer.GetComponent<ProjectileController>().reboundable = true;
		GlobalWith(new Transform[] { Weapon("Bouncer", bouncer, 0.5f) }, Weapon("Pulse", Projectile(2f), 0.3f));
		Play(level => {
			BoxCollider wall = At<BoxCollider>(level, 0f, 350f);
			wall.isTrigger = true;
			// The wall is 4 deep at z 350, so its faces lie at 348 and 352.
			wall.size = new Vector3(100f, 20f, 4f);
			Add<ProjectileRebound>(wall.gameObject);
		});
		ArmWeapons();
		Host.Run(1f);
		ProjectileController[] live = System.Array.FindAll(Projectiles(), p => p.gameObject.activeSelf);
		// Only the bouncer has damage 4, and it must be heading back along z faster than 100; no
		// live projectile may be past the wall's far face, so the Pulse shots end there.
		Assert.Contains(live, p => p.damage == 4f && p.rigidbody.velocity.z < -100f);
		Assert.DoesNotContain(live, p => p.transform.position.z > 352f);
		NoScriptErrors();
	}
}
