// Scene pieces shared by the tests, on top of GameScenes: the _Global object and a level holding the
// player ship (built in place, or loaded as its scene), pieces placed in a level or on the HUD, enemy and
// bullet prefabs, menu pieces, trigger targets the tests can count, and readers of the pools.
using UnityEngine;
using Xunit;
using PathologicalGames;
using static GameScenes;

public static class TestScenes {
	// ---- the _Global object and a level holding the ship

	// a _Global object whose first primary weapon is the default; the support weapon fires nothing unless given
	public static void GlobalWith(Transform[] primaries, Transform support = null, Transform secondary = null) {
		// the Pulse default has no projectile, so the support weapon fires nothing unless one is
		// given
		GameScenes.Global(primaries, new Transform[] { support ?? Weapon("Pulse", null, 0.3f) },
			new Transform[] { secondary ?? SecondaryWeapon("Missile") }, new Transform[] { Skin("Factory Paint") });
	}

	/// <summary>
	/// only when no _Global exists, so a GlobalWith called before Level or Play wins
	/// </summary>
	static void Standard() { if (!GameObject.Find("_Global")) StandardGlobal(); }

	// a level (not yet woken) that will generate the player ship, under the standard _Global unless one is built
	public static LevelController Level(string name = FirstLevel) {
		Standard();
		return GameScenes.Level(name, SecondLevel, Ship());
	}

	// wakes a level built in place, as its scene load would, and lets the ship arrive
	public static void Fly(LevelController level) {
		Wake(level.gameObject);
		Host.Run(0.1f);
	}

	// loads a level holding the ship and what `build` adds as its scene; the zone starts moving after 1 s
	public static LevelController Play(System.Action<LevelController> build = null, string name = FirstLevel) {
		Standard();
		// the scene's builder runs at load: build edits the level before Wake, so its pieces are
		// wired before they wake
		Host.Scene(name, () => {
			LevelController level = Level(name);
			if (build != null) build(level);
			Wake(level.gameObject);
		});
		Application.LoadLevel(name);
		// 0.1 s for the load and the ship's arrival; the level is read back from Global, as the
		// built one stays inside the lambda
		Host.Run(0.1f);
		return Global.levelController;
	}

	// runs until the ship is the player's to steer and its weapons are armed
	public static void ArmWeapons(float seconds = 5f) {
		// currentWeaponsController is tested as an object first, as it may not exist yet
		Assert.True(Host.RunUntil(() => Global.playerActive && Global.allowMovement && Global.currentWeaponsController && Global.currentWeaponsController.WeaponsControllerActive, seconds));
	}

	// the ship armed in a level whose zone holds still
	public static VehicleShipController ArmedAtRest(System.Action<LevelController> build = null) {
		Play(level => {
			// set before the level wakes, so the zone never starts moving
			level.GetComponent<LevelStart>().setVelocity = 0f;
			if (build != null) build(level);
		});
		ArmWeapons();
		return Global.playerShip;
	}

	public static float Zone { get { return Global.playerZone.position.z; } }

	// runs until the scene of that name is loaded
	public static bool Loads(string scene, float seconds) { return Host.RunUntil(() => Application.loadedLevelName == scene, seconds); }

	/// <summary>
	/// the first object of that type found, or null when there is none
	/// </summary>
	public static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

	// ---- pieces of a scene

	// an object placed on the ground plane under a level or another object
	public static GameObject At(GameObject parent, float x, float z, string name = "piece") {
		GameObject go = Child(parent, name);
		go.transform.position = new Vector3(x, 0f, z);
		return go;
	}

	public static T At<T>(GameObject parent, float x, float z, string name = "piece") where T : Component { return At(parent, x, z, name).AddComponent<T>(); }

	public static T At<T>(Component level, float x, float z, string name = "piece") where T : Component { return At<T>(level.gameObject, x, z, name); }

	// a level piece with a renderer of its own
	public static T Drawn<T>(Component level, float z) where T : Component { return At<MeshRenderer>(level, 0f, z).gameObject.AddComponent<T>(); }

	// fires its scripts as the zone comes within 300 of z
	public static LevelTriggerScript TriggerAt(Component level, float z, params MonoBehaviour[] scripts) {
		LevelTriggerScript trigger = At<LevelTriggerScript>(level, 0f, z, "trigger");
		trigger.scripts = scripts;
		return trigger;
	}

	// a piece of the HUD, built inactive under the HUD camera (or another): wake it once wired
	public static T HudPiece<T>(string name, Camera camera = null) where T : Component {
		GameObject go = Root(name);
		// reparented under the camera so the HUD camera sees it
		go.transform.parent = (camera ?? Global.hudCamera).transform;
		return go.AddComponent<T>();
	}

	public static GameObject Off(GameObject parent, string name) {
		GameObject go = Child(parent, name);
		go.SetActive(false);
		return go;
	}

	public static MonoBehaviour[] On(params MonoBehaviour[] scripts) { return scripts; }

	public static CommonActivate Activates(GameObject host, params GameObject[] objects) {
		CommonActivate activate = host.AddComponent<CommonActivate>();
		activate.activate = objects;
		return activate;
	}

	// a CommonTriggerTimed on the object: it fires its scripts that long after it starts (or is triggered)
	public static CommonTriggerTimed Timed(GameObject host, float wait, params MonoBehaviour[] scripts) {
		CommonTriggerTimed timed = host.AddComponent<CommonTriggerTimed>();
		timed.waitTime = wait;
		timed.triggerScripts = scripts;
		return timed;
	}

	// a CommonAnimate that plays one clip of the given length when triggered
	public static CommonAnimate Animate(GameObject go, string clip, float length) {
		Animation animation = Animated(go, length, clip);
		CommonAnimate animate = go.AddComponent<CommonAnimate>();
		// off so the clip plays only when triggered
		animate.onStart = false;
		animate.animationMeshes = new Animation[] { animation };
		animate.animationClip = clip;
		return animate;
	}

	// an enemy (or an enemy's part) that is not pooled: its death only runs its death scripts
	public static EnemyController Enemy(GameObject go, float health, params MonoBehaviour[] onDeath) {
		EnemyController enemy = go.AddComponent<EnemyController>();
		enemy.startHealth = health;
		// kept in place on death, not despawned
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

	// the weapon stats display: icon, name, description, and the damage and fire rate bars if asked
	public static HudWeaponStats Stats(GameObject go, bool bars) {
		HudWeaponStats stats = go.AddComponent<HudWeaponStats>();
		stats.displayIcon = Child<MeshRenderer>(go, "icon");
		stats.displayName = Child<TextMesh>(go, "name");
		stats.displayDescription = Child<TextMesh>(go, "description");
		if (bars) {
			stats.displayDamageBar = Child(go, "damageBar").transform;
			stats.displayFirerateBar = Child(go, "firerateBar").transform;
		}
		return stats;
	}

	// a row of a level end tally, with its sounds and coins
	public static HudLevelEndTally TallyRow(GameObject go) {
		HudLevelEndTally row = go.AddComponent<HudLevelEndTally>();
		row.upper = Child(go, "upper");
		row.lower = Child(go, "lower");
		row.contents = Child<TextMesh>(go, "contents");
		row.animationMesh = row.scoreAnimationMesh = Add<Animation>(go);
		row.audioTallyUp = row.audioTallyFinal = row.audioScoreBonus = row.audioMoneyFinal = Sound(go, "tallySound");
		row.audioMoney = row.audioTallyUp.source;
		row.coinParticles = Child<ParticleSystem>(go, "coins");
		return row;
	}

	// ---- enemies, and what the tests count

	// an enemy prefab (100 score, 25 credits) harmless to touch, with the scripts given
	public static Transform Foe(float health, params System.Type[] scripts) {
		Transform enemy = GameScenes.Enemy(health, 100, 25);
		// no collision damage, so touching it leaves the ship unhurt
		enemy.GetComponent<EnemyController>().collisionDamage = 0f;
		foreach (System.Type t in scripts) enemy.gameObject.AddComponent(t);
		return enemy;
	}

	public static Transform Bullet(float speed) {
		GameObject go = Host.Prefab("bulletEnemy", typeof(ProjectileEnemyController), typeof(SphereCollider));
		// a trigger sphere tagged ProjectileEnemy dealing 40 damage
		go.tag = "ProjectileEnemy";
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<ProjectileEnemyController>().damage = 40f;
		go.GetComponent<ProjectileEnemyController>().speed = speed;
		return go.transform;
	}

	// runs until the level has counted `count` enemies; the last one spawned
	public static EnemyController Next(LevelController level, int count) {
		// fails after 10 s; returns the last enemy spawned, which need not be the count-th one
		Assert.True(Host.RunUntil(() => level.totalEnemies == count, 10f));
		return Global.lastEnemySpawn;
	}

	// a trigger-only credits adder on an object: a counter the tests read
	public static LevelAddScore Credits(GameObject go, int amount) {
		LevelAddScore credits = go.AddComponent<LevelAddScore>();
		credits.triggerOnly = credits.credits = true;
		credits.amount = amount;
		return credits;
	}

	// a trigger target whose effect can be counted: each Trigger makes one copy of a prefab with that tag
	public static CommonInstantiate Spawner(GameObject host, string tag) {
		CommonInstantiate spawner = host.AddComponent<CommonInstantiate>();
		spawner.instanceObject = Host.Prefab(tag).transform;
		// tagged on the prefab so every copy carries the tag that Count and FindGameObjectsWithTag
		// read
		spawner.instanceObject.tag = tag;
		return spawner;
	}

	public static LevelModifySpecial Modify(GameObject go, string name, int value, bool add = true, bool subtract = false, bool set = false) {
		LevelModifySpecial modify = go.AddComponent<LevelModifySpecial>();
		modify.specialName = name;
		modify.value = value;
		modify.add = add;
		modify.subtract = subtract;
		modify.set = set;
		return modify;
	}

	public static LevelController.LevelSpecial Special(string name, int triggerValue, params MonoBehaviour[] targets) {
		LevelController.LevelSpecial special = new LevelController.LevelSpecial();
		special.specialName = name;
		special.specialTriggerValue = triggerValue;
		special.specialTriggerOnTarget = targets;
		return special;
	}

	// the live (spawned) instances a pool holds, and all it holds
	public static Transform[] Spawned(string pool) {
		System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
		// only active children: despawned instances stay under the pool, inactive
		foreach (Transform t in PoolManager.Pools[pool].transform) if (t.gameObject.activeSelf) list.Add(t);
		return list.ToArray();
	}

	/// <summary>
	/// counts live and despawned instances alike
	/// </summary>
	public static int Pooled(string pool) { return PoolManager.Pools[pool].transform.childCount; }

	public static string[] Names(Transform[] ts) { return System.Array.ConvertAll(ts, t => t.name); }
}
