using UnityEngine;
using Xunit;

public class EnemyFireTests : GameTest {
	static Transform Bullet(float speed) {
		GameObject go = Host.Prefab("bulletEnemy", typeof(ProjectileEnemyController), typeof(SphereCollider));
		go.tag = "ProjectileEnemy";
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<ProjectileEnemyController>().damage = 40f;
		go.GetComponent<ProjectileEnemyController>().speed = speed;
		return go.transform;
	}

	[Fact]
	public void GunnerFiresPooledBulletsAtItsRateUpToItsLimitAndTheyHurtTheShip() {
		Transform gunner = GameScenes.Enemy(100000f, 100, 25);
		gunner.GetComponent<EnemyController>().collisionDamage = 0f;
		EnemyFire fire = GameScenes.Add<EnemyFire>(gunner.gameObject);
		fire.fireLimit = 2;
		fire.delayBetweenShots = 0.5f;
		EnemyFire.ProjectileSpawn spot = new EnemyFire.ProjectileSpawn();
		spot.projectile = Bullet(150f);
		spot.spawnSpotAngle = 180f;
		fire.spawnSpots = new EnemyFire.ProjectileSpawn[] { spot };
		LevelController level = EnemyScenes.Play(l => GameScenes.SpawnPoint(l, gunner, new Vector3(0f, 0f, 700f)));
		// the pool holds one bullet per request: one gunner, one spot
		Assert.Equal(1, EnemyScenes.Pooled("ProjectilesEnemy"));
		Assert.True(Host.RunUntil(() => level.totalEnemies == 1, 10f));
		Host.Run(0.4f);
		Assert.Empty(EnemyScenes.Spawned("ProjectilesEnemy"));
		Host.Run(0.2f);
		Transform bullet = Assert.Single(EnemyScenes.Spawned("ProjectilesEnemy"));
		Assert.InRange(bullet.position.z, 680f, 700f);

		VehicleShipController ship = Global.playerShip;
		Assert.True(Host.RunUntil(() => ship.currentHealth < 100f, 3f));
		Assert.Equal(95f, ship.currentHealth);
		Host.Step();
		Assert.False(bullet.gameObject.activeSelf);
		// the one pooled bullet comes again for the second and last shot
		Assert.True(Host.RunUntil(() => ship.currentHealth < 95f, 3f));
		Host.Run(2f);
		Assert.Equal(90f, ship.currentHealth);
		Assert.Empty(EnemyScenes.Spawned("ProjectilesEnemy"));
		Assert.Equal(1, EnemyScenes.Pooled("ProjectilesEnemy"));
		NoScriptErrors();
	}

	[Fact]
	public void SimpleAndInterpolatedFirersSpawnTheirBulletsAtTheirAngles() {
		Transform turret = GameScenes.Enemy(100000f, 100, 25);
		Transform still = Bullet(0f);
		CommonSimpleFireProjectile simple = GameScenes.Add<CommonSimpleFireProjectile>(turret.gameObject);
		simple.fireOnStart = true;
		simple.repeatFireTimes = 2;
		simple.delayBetweenFires = 0f;
		simple.spawns = new CommonSimpleFireProjectile.ProjectileSpawn[] { new CommonSimpleFireProjectile.ProjectileSpawn(), new CommonSimpleFireProjectile.ProjectileSpawn() };
		simple.spawns[0].projectile = simple.spawns[1].projectile = still;
		simple.spawns[0].spawnOffset = new Vector3(-5f, 0f, 0f);
		simple.spawns[0].spawnAngle = 170f;
		simple.spawns[1].spawnAngle = 190f;
		CommonFireProjectileInterped sweep = GameScenes.Child<CommonFireProjectileInterped>(turret.gameObject, "sweep");
		sweep.fireOnStart = true;
		sweep.delayBetweenFires = 0.3f;
		sweep.angleStart = 90f;
		sweep.angleEnd = 270f;
		sweep.spawns = new CommonFireProjectileInterped.ProjectileSpawn[] { new CommonFireProjectileInterped.ProjectileSpawn() };
		sweep.spawns[0].projectile = Bullet(0f);
		LevelController level = EnemyScenes.Play(l => GameScenes.SpawnPoint(l, turret, new Vector3(0f, 0f, 400f)));
		Assert.True(Host.RunUntil(() => level.totalEnemies == 1, 10f));
		Host.Run(1.5f);
		// two shots of both spots, then the sweep every 0.3 of its curve: at 0.32, 0.64, 0.96 of 90..270
		Transform[] bullets = EnemyScenes.Spawned("ProjectilesEnemy");
		System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
		foreach (Transform b in bullets) seen.Add(b.position.x + "@" + Mathf.Round(b.eulerAngles.y));
		Assert.Equal(new string[] { "-5@170", "0@190", "-5@170", "0@190", "0@148", "0@205", "0@263" }, seen.ToArray());
		NoScriptErrors();
	}
}
