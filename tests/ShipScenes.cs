// Builders shared by the flight, weapon, shield and death tests: the standard _Global object and a
// level holding the player ship, loaded as a scene; and the run until the HUD has armed the weapons.
using UnityEngine;
using Xunit;

public static class ShipScenes {
	public const string LevelName = "shipTestLevel";

	// loads a level built by GameScenes.Level (plus `build`) under an existing or standard _Global
	public static LevelController Load(System.Action<LevelController> build = null) {
		if (!GameObject.Find("_Global")) GameScenes.StandardGlobal();
		Host.Scene(LevelName, () => {
			LevelController level = GameScenes.Level(LevelName, "", GameScenes.Ship());
			if (build != null) build(level);
			GameScenes.Wake(level.gameObject);
		});
		Application.LoadLevel(LevelName);
		Host.Step();
		Host.Step();
		return Global.levelController;
	}

	// a _Global object whose first primary weapon is the default; the support weapon fires nothing unless given
	public static void GlobalWith(Transform[] primaries, Transform support = null, Transform secondary = null) {
		GameScenes.Global(primaries, new Transform[] { support ?? GameScenes.Weapon("Pulse", null, 0.3f) },
			new Transform[] { secondary ?? GameScenes.SecondaryWeapon("Missile") }, new Transform[] { GameScenes.Skin("Factory Paint") });
	}

	public static void ArmWeapons() {
		Assert.True(Host.RunUntil(() => Global.currentWeaponsController && Global.currentWeaponsController.WeaponsControllerActive, 10f));
	}
}
