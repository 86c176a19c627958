// Scene pieces shared by the touch and HUD tests.
using UnityEngine;
using Xunit;

public static class FrontEndScenes {
	// a piece of the HUD, built inactive under the HUD camera (or another): wake it once wired
	public static T HudPiece<T>(string name, Camera camera = null) where T : Component {
		GameObject go = GameScenes.Root(name);
		go.transform.parent = (camera ?? Global.hudCamera).transform;
		return go.AddComponent<T>();
	}

	// the first level, loaded and played until the ship is the player's to steer
	public static void PlayFirstLevel() {
		GameScenes.StandardGlobal();
		Host.Scene(GameScenes.FirstLevel, GameScenes.FirstLevelScene);
		Application.LoadLevel(GameScenes.FirstLevel);
		Assert.True(Host.RunUntil(() => Global.playerActive && Global.allowMovement && Global.currentWeaponsController.WeaponsControllerActive, 5f));
	}
}
