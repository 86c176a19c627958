// Builders shared by the enemy, pooling and level-end tests: the standard _Global and a level built
// by the test, loaded as a scene and run until its pools are built; enemy and bullet prefabs.
using UnityEngine;
using Xunit;
using PathologicalGames;

public static class EnemyScenes {
	// loads a level holding the ship, its pools and what `build` adds; the zone starts moving after 1 s
	public static LevelController Play(System.Action<LevelController> build) {
		GameScenes.StandardGlobal();
		Host.Scene(GameScenes.FirstLevel, () => {
			LevelController level = GameScenes.Level(GameScenes.FirstLevel, GameScenes.SecondLevel, GameScenes.Ship());
			build(level);
			GameScenes.Wake(level.gameObject);
		});
		Application.LoadLevel(GameScenes.FirstLevel);
		Host.Run(0.1f);
		return Global.levelController;
	}

	// a level object of the test's at a place
	public static Transform Point(LevelController level, Vector3 position) {
		Transform t = GameScenes.Child(level.gameObject, "point").transform;
		t.position = position;
		return t;
	}

	public static T Place<T>(LevelController level, Vector3 position) where T : Component { return Point(level, position).gameObject.AddComponent<T>(); }

	// an enemy prefab (100 score, 25 credits) harmless to touch, with the scripts given
	public static Transform Foe(float health, params System.Type[] scripts) {
		Transform enemy = GameScenes.Enemy(health, 100, 25);
		enemy.GetComponent<EnemyController>().collisionDamage = 0f;
		foreach (System.Type t in scripts) enemy.gameObject.AddComponent(t);
		return enemy;
	}

	public static Transform Bullet(float speed) {
		GameObject go = Host.Prefab("bulletEnemy", typeof(ProjectileEnemyController), typeof(SphereCollider));
		go.tag = "ProjectileEnemy";
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<ProjectileEnemyController>().damage = 40f;
		go.GetComponent<ProjectileEnemyController>().speed = speed;
		return go.transform;
	}

	// a trigger-only credits adder on an object
	public static LevelAddScore Credits(GameObject go, int amount) {
		LevelAddScore credits = go.AddComponent<LevelAddScore>();
		credits.triggerOnly = credits.credits = true;
		credits.amount = amount;
		return credits;
	}

	// runs until the level has counted `count` enemies; the last one spawned
	public static EnemyController Next(LevelController level, int count) {
		Assert.True(Host.RunUntil(() => level.totalEnemies == count, 10f));
		return Global.lastEnemySpawn;
	}

	// the live (spawned) instances a pool holds, and all it holds
	public static Transform[] Spawned(string pool) {
		System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
		foreach (Transform t in PoolManager.Pools[pool].transform) if (t.gameObject.activeSelf) list.Add(t);
		return list.ToArray();
	}

	public static int Pooled(string pool) { return PoolManager.Pools[pool].transform.childCount; }

	public static string[] Names(Transform[] ts) { return System.Array.ConvertAll(ts, t => t.name); }
}
