// Builders shared by the set-piece, boss and common-block tests: a level with a flying ship, and the
// animated, enemy and placed pieces a level scene holds.
using UnityEngine;

public static class SetPieceScenes {
	// the standard _Global and a level (not yet woken) that will generate the player ship
	public static LevelController Level() {
		GameScenes.StandardGlobal();
		return GameScenes.Level(GameScenes.FirstLevel, GameScenes.SecondLevel, GameScenes.Ship());
	}

	// wakes the level as its scene load would and lets the ship arrive
	public static void Fly(LevelController level) {
		GameScenes.Wake(level.gameObject);
		Host.Run(0.1f);
	}

	public static T At<T>(GameObject parent, string name, float x, float z) where T : Component {
		T part = GameScenes.Child<T>(parent, name);
		part.transform.position = new Vector3(x, 0f, z);
		return part;
	}

	public static GameObject Off(GameObject parent, string name) {
		GameObject go = GameScenes.Child(parent, name);
		go.SetActive(false);
		return go;
	}

	public static MonoBehaviour[] On(params MonoBehaviour[] scripts) { return scripts; }

	public static CommonActivate Activates(GameObject host, params GameObject[] objects) {
		CommonActivate activate = host.AddComponent<CommonActivate>();
		activate.activate = objects;
		return activate;
	}

	// a CommonAnimate that plays one clip of the given length when triggered
	public static CommonAnimate Animate(GameObject go, string clip, float length) {
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		animation.AddClip(Host.Clip(clip, length), clip);
		CommonAnimate animate = go.AddComponent<CommonAnimate>();
		animate.onStart = false;
		animate.animationMeshes = new Animation[] { animation };
		animate.animationClip = clip;
		return animate;
	}

	// an enemy part that is not pooled: its death only runs its death scripts
	public static EnemyController Enemy(GameObject parent, string name, float health, params MonoBehaviour[] onDeath) {
		EnemyController enemy = GameScenes.Child<EnemyController>(parent, name);
		enemy.startHealth = health;
		enemy.despawnOnDeath = false;
		enemy.triggerOnDeath = onDeath;
		return enemy;
	}

	public static EnemyDamage Hit(EnemyController enemy, float damage) {
		EnemyDamage hit = enemy.gameObject.AddComponent<EnemyDamage>();
		hit.controller = enemy;
		hit.damage = damage;
		return hit;
	}
}
