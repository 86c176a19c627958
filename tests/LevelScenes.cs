// Builders shared by the level-scripting, environment and boss tests: a level in flight (the _Global
// object, the level with the player ship, which scrolls the zone once it starts) and its pieces.
using UnityEngine;

public static class LevelScenes {
	public static LevelController Flying() {
		GameScenes.StandardGlobal();
		return GameScenes.Level(GameScenes.FirstLevel, GameScenes.SecondLevel, GameScenes.Ship());
	}

	public static GameObject Place(LevelController level, string name, float z) {
		GameObject go = GameScenes.Child(level.gameObject, name);
		go.transform.position = new Vector3(0f, 0f, z);
		return go;
	}

	public static T Piece<T>(LevelController level, string name, float z) where T : Component { return Place(level, name, z).AddComponent<T>(); }

	// a piece with a renderer of its own
	public static T Drawn<T>(LevelController level, string name, float z) where T : Component {
		return Piece<MeshRenderer>(level, name, z).gameObject.AddComponent<T>();
	}

	// fires its scripts as the zone comes within 300 of z
	public static LevelTriggerScript TriggerAt(LevelController level, float z, params MonoBehaviour[] scripts) {
		LevelTriggerScript trigger = Piece<LevelTriggerScript>(level, "trigger", z);
		trigger.scripts = scripts;
		return trigger;
	}

	// adds to the level's credits when triggered: a counter the tests read
	public static LevelAddScore Credits(GameObject go, int amount) {
		LevelAddScore counter = go.AddComponent<LevelAddScore>();
		counter.triggerOnly = counter.credits = true;
		counter.amount = amount;
		return counter;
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

	public static float Zone { get { return Global.playerZone.position.z; } }
}
