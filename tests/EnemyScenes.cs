// Builders shared by the enemy, pooling and level-end tests: the standard _Global and a level built
// by the test, loaded as a scene and run until its pools are built.
using UnityEngine;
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

	// the live (spawned) instances a pool holds
	public static Transform[] Spawned(string pool) {
		System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
		foreach (Transform t in PoolManager.Pools[pool].transform) if (t.gameObject.activeSelf) list.Add(t);
		return list.ToArray();
	}

	public static int Pooled(string pool) { return PoolManager.Pools[pool].transform.childCount; }
}
