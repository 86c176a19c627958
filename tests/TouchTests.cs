/*
 * Feeds touches through the host and checks where they go. They steer the ship in play, work HUD
 * buttons with a cooldown and an active flag, and fall back to the top camera when the HUD camera
 * is off or the touch log asks for it. They also reach a pause menu button seen by its own camera.
 * Buttons are placed by turning a screen point into world space with their camera, and each press
 * is counted by tag, since every trigger of a Spawner makes one tagged copy. Hold sends one Moved
 * touch per frame so steering keeps getting input.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class TouchTests : GameTest {
	static readonly Vector2 right = new Vector2(900f, 300f), left = new Vector2(300f, 300f);

	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	static void Hold(Vector2 position, float seconds) {
		for (float t = 0f; t < seconds; t += Host.frameTime) {
			Host.Touch(position, TouchPhase.Moved);
			Host.Step();
		}
	}

	// a button on the HUD, seen by the HUD camera (or another) at the given screen point
	static HudButton Button(string name, Vector2 screen, MonoBehaviour trigger, Camera camera = null) {
		HudButton button = HudPiece<HudButton>(name, camera);
		// The button sits 5 units in front of the camera at the given screen point, so a touch
		// there hits its box.
		button.transform.position = (camera ?? Global.hudCamera).ScreenToWorldPoint(new Vector3(screen.x, screen.y, 5f));
		Add<BoxCollider>(button.gameObject).size = new Vector3(0.5f, 0.5f, 0.5f);
		button.triggerOnTouch = On(trigger);
		Wake(button.gameObject);
		return button;
	}

	static void Press(HudButton button) {
		Host.Touch(Global.hudCamera.WorldToScreenPoint(button.transform.position), TouchPhase.Began);
		Host.Step();
	}

	[Fact]
	public void ATouchInPlaySteersTheShipToTheGroundUnderIt() {
		Play();
		ArmWeapons();
		Ray ray = Camera.main.ScreenPointToRay(right);
		// This is where the touch ray meets the y = 0 ground: the step along the ray is origin.y /
		// direction.y.
		Vector3 ground = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
		Host.Touch(right, TouchPhase.Began);
		Host.Step();
		Assert.Equal(ground.x, Global.touchGoal.x, 3);
		// touchGoal's y holds a ground z, here 32 ahead of the point under the touch.
		Assert.Equal(ground.z + 32f, Global.touchGoal.y, 2f);
		Assert.True(ground.x > 10f);

		Hold(right, 1f);
		Transform ship = Global.playerShip.transform;
		// After a second of holding, the ship has reached the goal.
		Assert.Equal(Global.touchGoal.x, ship.position.x, 0.5f);
		Assert.Equal(Global.touchGoal.y, ship.position.z, 1f);
		NoScriptErrors();
	}

	[Fact]
	public void AHudButtonTakesItsTouchHonouringCooldownActiveFlagAndRelease() {
		Play();
		ArmWeapons();
		GameObject hud = Global.hudCamera.gameObject;
		HudButton fire = Button("fireButton", new Vector2(1200f, 60f), Spawner(hud, "Shot"));
		fire.timeCooldown = 0.5f;
		HudButtonSetActive disable = Child<HudButtonSetActive>(hud, "disableFire");
		disable.buttons = new HudButton[] { fire };
		HudButton lockButton = Button("lockButton", new Vector2(80f, 60f), disable);
		float goalX = Global.touchGoal.x;

		Press(fire);
		Assert.Equal(1, Count("Shot"));
		// the finger that pressed a button does not steer until it is lifted
		Hold(left, 0.2f);
		Assert.Equal(goalX, Global.touchGoal.x);
		Press(fire);
		// A second press within the 0.5 s cooldown spawns nothing.
		Assert.Equal(1, Count("Shot"));
		Host.Run(0.5f);
		Hold(left, 0.1f);
		// After the cooldown time has run, a held touch steers again.
		Assert.NotEqual(goalX, Global.touchGoal.x);

		Press(fire);
		Assert.Equal(2, Count("Shot"));
		// The lock button's HudButtonSetActive stops the fire button taking touches, even once its
		// cooldown has passed.
		Press(lockButton);
		Host.Run(0.6f);
		Press(fire);
		Assert.Equal(2, Count("Shot"));
		NoScriptErrors();
	}

	[Fact]
	public void WithTheHudCameraOffOrTheButlerUpTouchesGoThroughTheTopCamera() {
		StandardGlobal();
		// an item window opening: it checks window rays before its camera exists
		new GameObject("window").AddComponent<HudWindowMenuGenerate>();
		GameObject hud = Global.hudCamera.gameObject;
		Button("hudButton", left, Spawner(hud, "Hud"));
		Button("topButton", left, Spawner(hud, "Top"), Global.topCamera);
		// The first touch hits the HUD button. With the HUD camera disabled, and then with the
		// touch log told to use the top camera, the two later touches hit the top button, giving
		// one Hud and two Top.
		Host.Step();
		Host.Touch(left, TouchPhase.Began);
		Host.Step();
		Global.hudCamera.enabled = false;
		Host.Touch(left, TouchPhase.Began);
		Host.Step();
		Global.hudCamera.enabled = true;
		InputTouchLog.Instance().useTopCamera = true;
		Host.Touch(left, TouchPhase.Began);
		Host.Step();
		Assert.Equal(1, Count("Hud"));
		Assert.Equal(2, Count("Top"));
		NoScriptErrors();
	}

	[Fact]
	public void APauseMenuButtonGetsTheBeginningTouchAndStartsItsMastersMethod() {
		StandardGlobal();
		// the pause menu, seen by its own camera
		GameObject menu = Root("pauseMenu");
		menu.transform.position = new Vector3(20000f, 0f, 0f);
		Add<Camera>(menu).orthographic = true;
		GameObject resume = Child(menu, "resume");
		resume.transform.localPosition = new Vector3(0f, 0f, 5f);
		Add<BoxCollider>(resume);
		MenuPauseButton button = Add<MenuPauseButton>(resume);
		button.master = Spawner(menu, "Resumed");
		// The method named here is what the button starts on its master, the Spawner, when
		// touched.
		button.triggerOnTouch = "Trigger";
		Wake(menu);
		Host.Step();

		Host.Touch(new Vector2(640f, 360f), TouchPhase.Moved);
		Host.Step();
		// A Moved touch does not press the button; only a Began touch does.
		Assert.Equal(0, Count("Resumed"));
		Host.Touch(new Vector2(640f, 360f), TouchPhase.Began);
		Host.Step();
		Assert.Equal(1, Count("Resumed"));
		NoScriptErrors();
	}
}
