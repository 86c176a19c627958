// The intermission hub as its scene and prefabs hold it (cameras, garage, level select, intel display, menus,
// item window, player ship), and the _Global object with more garage items, intel textures and pause buttons.
using UnityEngine;
using static GameScenes;
using static TestScenes;

public static class IntermissionScenes {
	/// <summary>
	/// Builds on StandardGlobal: primary weapons become the default, Laser 100, Plasma 5000,
	/// Railgun 50 and a NONE item, skins the default and Chrome 300, and only the first item of
	/// each list unlocks on start.
	/// </summary>
	public static GameObject Global() {
		GameObject root = StandardGlobal();
		GameMasterObjectLookup lookup = root.GetComponent<GameMasterObjectLookup>();
		// The NONE entry is a weapon prefab flagged isNoneItem and named NONE, the name the garage
		// listing shows.
		Transform none = Host.Prefab("None", typeof(InventoryController), typeof(WeaponController)).transform;
		none.GetComponent<InventoryController>().isNoneItem = true;
		none.GetComponent<InventoryController>().itemName = "NONE";
		lookup.PrimaryWeapons = new Transform[] { lookup.PrimaryWeapons[0], Item(Weapon("Laser", Projectile(6f), 0.1f), 100),
			Item(Weapon("Plasma", Projectile(9f), 0.2f), 5000), Item(Weapon("Railgun", Projectile(9f), 0.2f), 50), none };
		lookup.ShipSkins = new Transform[] { lookup.ShipSkins[0], Item(Skin("Chrome"), 300) };
		root.GetComponent<GameUserState>().UnlockOnStart = new Transform[] { lookup.PrimaryWeapons[0], lookup.SupportWeapons[0], lookup.SecondaryWeapons[0], lookup.ShipSkins[0] };
		foreach (GameMasterObjectLookup.LevelInfo info in lookup.LevelInformation) info.levelIntelTexture = new Texture2D(8, 8);
		// The pause button at x 0.95 opens the in-game pause menu, the cog at 0.85 the other
		// variant; both sit at height 0.95.
		PauseButton(global::Global.hudPauseButton.pauseButton, 0.95f, PauseMenu(true));
		PauseButton(global::Global.hudPauseButton.pauseCogButton, 0.85f, PauseMenu(false));
		// Registered under intermission, so the LoadLevel in EnterHub builds the hub with Hub.
		Host.Scene("intermission", Hub);
		return root;
	}

	public static GameUserState Boot() {
		Global();
		// One step lets the global object start before GameUserState.Instance is read.
		Host.Step();
		return GameUserState.Instance();
	}

	public static void EnterHub() {
		Application.LoadLevel("intermission");
		Host.Run(1.5f);
	}

	/// <summary>
	/// Sets the price, a description made of the name plus " description" (e.g. "Laser
	/// description", which the stats panel shows) and an icon.
	/// </summary>
	static Transform Item(Transform item, int value) {
		InventoryController ic = item.GetComponent<InventoryController>();
		ic.itemValue = value;
		ic.itemDescription = item.name + " description";
		ic.icon = new Texture2D(2, 2);
		return item;
	}

	// touches: a HUD button at a fraction of the screen, a window item through the window's camera

	public static void Press(float x, float y) { Touch(new Vector3(Screen.width * x, Screen.height * y, 0f)); }

	/// <summary>
	/// The item's position is projected through the window's own camera, not the HUD camera; every
	/// button with that name is touched.
	/// </summary>
	public static void PressItem(string itemName) {
		foreach (HudButtonCommon b in Object.FindObjectsOfType(typeof(HudButtonCommon)))
			if (b.controller.itemName == itemName) Touch(HudWindowMenuGenerate.Instance().newCamera.camera.WorldToScreenPoint(b.transform.position));
	}

	/// <summary>
	/// A Began touch followed by 0.1 s, so each press is handled before the next.
	/// </summary>
	static void Touch(Vector3 at) {
		Host.Touch(new Vector2(at.x, at.y), TouchPhase.Began);
		Host.Run(0.1f);
	}

	// a HUD button: a collider in front of the HUD camera at a fraction of the screen, triggering its target
	static void Button(GameObject go, float x, float y, MonoBehaviour target, string method) {
		// A collider at the spot makes the button touchable; the touch calls the named method on
		// the target.
		go.transform.position = Spot(x, y);
		go.AddComponent<BoxCollider>();
		HudButton button = go.AddComponent<HudButton>();
		button.triggerOnTouch = On(target);
		button.triggerOnTouchMethod = method;
	}

	/// <summary>
	/// Names the child after T, adds T and wires it as the Trigger target, returning it so the
	/// caller can set useFunction.
	/// </summary>
	static T Button<T>(GameObject menu, float x, float y) where T : MonoBehaviour {
		GameObject go = Child(menu, typeof(T).Name);
		T target = go.AddComponent<T>();
		Button(go, x, y, target, "Trigger");
		return target;
	}

	/// <summary>
	/// Depth 3.25 in front of the HUD camera, the plane on which the HUD tests find panels.
	/// </summary>
	static Vector3 Spot(float x, float y) { return global::Global.hudCamera.ScreenToWorldPoint(new Vector3(Screen.width * x, Screen.height * y, 3.25f)); }

	/// <summary>
	/// Each call adds a fresh child named spot, used as a corner of the item window's layout.
	/// </summary>
	static Transform Spot(GameObject parent, float x, float y) {
		GameObject go = Child(parent, "spot");
		go.transform.position = Spot(x, y);
		return go.transform;
	}

	static void PauseButton(GameObject go, float x, Transform menu) {
		GamePause pause = go.AddComponent<GamePause>();
		pause.pauseMenu = menu;
		Button(go, x, 0.95f, pause, "Trigger");
	}

	static Transform PauseMenu(bool ingame) {
		GameObject go = Host.Prefab("menuPaused", typeof(MenuPausedIngame), typeof(AudioSource));
		MenuPausedIngame menu = go.GetComponent<MenuPausedIngame>();
		menu.ingameMenu = ingame;
		menu.pauseSource = go.GetComponent<AudioSource>();
		menu.skillDisplay = Child<TextMesh>(go, "skill");
		menu.soundFXDisplay = Child<TextMesh>(go, "sound");
		menu.musicDisplay = Child<TextMesh>(go, "music");
		menu.checkboxFilledTexture = new Texture2D(1, 1);
		menu.checkboxEmptyTexture = new Texture2D(1, 1);
		menu.soundFXCheckboxes = new Renderer[5];
		menu.musicCheckboxes = new Renderer[5];
		// Five checkboxes each for sound effects and music.
		for (int i = 0; i < 5; i++) {
			menu.soundFXCheckboxes[i] = Child<MeshRenderer>(go, "soundBox" + i);
			menu.musicCheckboxes[i] = Child<MeshRenderer>(go, "musicBox" + i);
		}
		menu.eraseSavesPrompt = Host.Prefab("eraseSavesPrompt", typeof(GameKill)).transform;
		return go.transform;
	}

	// the intermission scene; menu buttons sit in rows: main y 0.05, garage 0.25, level select 0.35

	public static void Hub() {
		GameObject root = Root("intermission");
		MenuIntermissionController hub = Add<MenuIntermissionController>(root);
		hub.player = PlayerShip();
		GameObject cam = Child(root, "cameraIntermission");
		cam.tag = "Special2";
		hub.cameraIntermission = Add<Camera>(cam);
		CommonObjectShakeActivator shaker = Add<CommonObjectShakeActivator>(cam);
		shaker.shaker = Add<CommonObjectShake>(cam);
		(hub.cameraFirepower = Child<Camera>(root, "cameraFirepower")).enabled = false;
		(hub.cameraLevelSelect = Child<Camera>(root, "cameraLevelSelect")).enabled = false;
		hub.garageCameraPivotX = hub.garageCameraPivotY = cam.transform;
		hub.audioBuyPaintjob = Sound(root, "audioBuyPaintjob");
		hub.sprayFX = Child<ParticleSystem>(root, "sprayFX");
		hub.sprayFlash = Child<CommonTriggerTimed>(root, "sprayFlash");
		// onStart false keeps the spray flash waiting until a paint job is bought.
		hub.sprayFlash.onStart = false;
		hub.shipBaseIntermission = Child<MeshRenderer>(root, "shipBase");
		hub.menuUnlocks = UnlockPrompts();
		GameObject main = Host.Prefab("menuMain");
		string[] functions = { "LoadFirePowerMenu", "LoadCustomPaintMenu", "LoadLevelSelect", "GotoNextLevel" };
		// Main row at y 0.05, x 0.1 to 0.4: firepower, paint, level select, next level;
		// GarageTests press (0.1, 0.05) and (0.2, 0.05).
		for (int i = 0; i < functions.Length; i++) Button<MenuIntermissionActivator>(main, 0.1f + 0.1f * i, 0.05f).useFunction = functions[i];
		hub.menuIntermissionMain = main.transform;
		hub.menuWindow = Window();
		// A single simple stats panel is shared by hub and garage; the garage also gets its own
		// full one.
		hub.menuWeaponStatsSimple = Stats(Host.Prefab("menuWeaponStats"), false).transform;

		MenuFirepowerController garage = Child<MenuFirepowerController>(root, "firepower");
		GameObject firepower = Host.Prefab("menuFirepower");
		// Only the left primary button sits in the garage row, at (0.1, 0.25).
		Button<MenuFirepowerActivator>(firepower, 0.1f, 0.25f).useFunction = "LoadPrimaryLeft";
		garage.menuFirepower = firepower.transform;
		garage.menuWeaponStats = Stats(Host.Prefab("menuWeaponStats"), true).transform;
		garage.menuWeaponStatsSimple = hub.menuWeaponStatsSimple;
		garage.menuWindow = hub.menuWindow;
		garage.audioBuyWeapon = Sound(root, "audioBuyWeapon");
		garage.shaker = shaker;
		LevelSelect(root);

		MenuIntelDisplay intel = Child<MenuIntelDisplay>(root, "intelDisplay");
		intel.intelObject = Child(intel.gameObject, "intel");
		intel.intelDisplay = Add<MeshRenderer>(intel.intelObject);
		// The intel object stays hidden until the display shows it.
		intel.intelObject.SetActive(false);
		intel.intelAnimator = Animated(intel.gameObject, "activate", "pack");
		intel.audioActivate = intel.audioPack = Sound(intel.gameObject, "audio");
		Wake(root);
	}

	// the ship the hub shows, with the painted hull the garage looks up by name
	static Transform PlayerShip() {
		Transform ship = Ship();
		GameObject hull = Child(ship.gameObject, "playerHorizon_mesh_base");
		SkinPaintToShip paint = Add<SkinPaintToShip>(hull);
		paint.setToRenderer = Add<MeshRenderer>(hull);
		// Two material slots; the garage test reads the skin from the second.
		paint.setToRenderer.sharedMaterials = new Material[2];
		return ship;
	}

	static Transform UnlockPrompts() {
		GameObject go = Host.Prefab("menuUnlocks", typeof(MenuUnlockPrompts), typeof(CommonRealDestroy));
		MenuUnlockPrompts prompts = go.GetComponent<MenuUnlockPrompts>();
		prompts.icon = Child<MeshRenderer>(go, "icon");
		prompts.title = Child<TextMesh>(go, "title");
		prompts.subText = Child<TextMesh>(go, "subText");
		prompts.backgroundGlow = Child(go, "glow");
		prompts.destroyCommand = go.GetComponent<CommonRealDestroy>();
		return go.transform;
	}

	// the item window: its camera shows screen x 0.2..0.8, y 0.3..0.8; its opening animation ends in
	// WindowAnimationComplete (an animation event in the editor); a purchase destroys it
	static Transform Window() {
		GameObject go = Host.Prefab("menuWindow", typeof(HudWindowMenuGenerate), typeof(CommonAnimate), typeof(CommonRealDestroy));
		HudWindowMenuGenerate window = go.GetComponent<HudWindowMenuGenerate>();
		GameObject button = Host.Prefab("windowButton", typeof(HudButtonCommon), typeof(HudButtonSetInventoryIndexToInventory), typeof(BoxCollider), typeof(HudButton));
		HudButtonCommon common = button.GetComponent<HudButtonCommon>();
		common.textName = Child<TextMesh>(button, "name");
		common.selectionDisplay = Off(button, "selected");
		button.GetComponent<HudButton>().triggerOnTouch = On(button.GetComponent<HudButtonSetInventoryIndexToInventory>());
		window.buttonPrefab = button.transform;
		// Unit-sized buttons within the window's layout.
		window.buttonSize = Vector2.one;
		GameObject purchase = Child(go, "purchase");
		// The purchase button sits at (0.5, 0.15) and calls ConfirmPurchase on the window.
		Button(purchase, 0.5f, 0.15f, window, "ConfirmPurchase");
		window.purchaseButtonRenderer = purchase.AddComponent<MeshRenderer>();
		window.purchaseButtonPurchase = new Texture2D(3, 1);
		window.purchaseButtonAlreadyOwned = new Texture2D(3, 1);
		window.purchaseButtonTooExpensive = new Texture2D(3, 1);
		// setLeft and setTop share one spot, and setWidth and setHeight another.
		window.setLeft = window.setTop = Spot(go, 0.2f, 0.3f);
		window.setWidth = window.setHeight = Spot(go, 0.8f, 0.5f);
		window.scrollBarTop = window.scrollBarBottom = window.scrollBarCurrent = Child(go, "scrollBar").transform;
		window.windowTrim = Host.Prefab("windowTrim", typeof(HudPlace)).transform;
		CommonAnimate open = go.GetComponent<CommonAnimate>();
		// The open animation is both the window's animationMesh and the only mesh CommonAnimate
		// plays.
		open.animationMeshes = new Animation[] { window.animationMesh = Animated(go, "open") };
		open.animationClip = "open";
		open.triggerPostAnimation = On(window);
		open.triggerPostAnimationMethod = "WindowAnimationComplete";
		window.triggerOnPurchaseConfirm = On(go.GetComponent<CommonRealDestroy>());
		return go.transform;
	}

	public static MenuLevelSelectController LevelSelect(GameObject root) {
		MenuLevelSelectController select = Child<MenuLevelSelectController>(root, "levelSelect");
		GameObject menu = Host.Prefab("menuLevelSelect", typeof(CommonTriggerTimed));
		menu.GetComponent<CommonTriggerTimed>().onStart = false;
		// Three level buttons at x 0.1, 0.2 and 0.3 pass the levels 1 to 3 to ChangeLevel.
		for (int i = 1; i <= 3; i++) {
			MenuLevelSelectActivator level = Button<MenuLevelSelectActivator>(menu, 0.1f * i, 0.35f);
			level.useFunction = "ChangeLevel";
			level.passInt = i;
		}
		Button<MenuLevelSelectActivator>(menu, 0.5f, 0.35f).useFunction = "PlayMission";
		Button<MenuLevelSelectActivator>(menu, 0.6f, 0.35f).useFunction = "ViewIntel";
		select.menuLevelSelect = menu.transform;
		select.rowTitle = Row(root, "rowTitle");
		select.rowScore = Row(root, "rowScore");
		select.fader = Child<RendererAnimateMaterialCurve>(root, "fader");
		select.background = Child<MeshRenderer>(root, "background");
		select.topScoreMesh = Child<TextMesh>(root, "topScore");
		select.levelSlider = Child(root, "levelSlider").transform;
		select.levelButtons = new Transform[3];
		// Slider entries sit 50 units apart, each with a press-grow effect and a padlock that
		// MenuLevelSelectLock controls.
		for (int i = 0; i < 3; i++) {
			GameObject level = Child(select.levelSlider.gameObject, "level" + i);
			level.transform.localPosition = new Vector3(50f * i, 0f, 0f);
			Add<HudButtonPressGrow>(level);
			Add<MenuLevelSelectLock>(level).padlockObject = Child(level, "padlock");
			select.levelButtons[i] = level.transform;
		}
		select.intelButton = Off(root, "intelButton");
		// One renderer serves for fading the background both out and in.
		select.fadeBackgroundOut = select.fadeBackgroundIn = Child<RendererLerpMaterial>(root, "fade");
		return select;
	}

	static MenuRowInfo Row(GameObject root, string name) {
		MenuRowInfo row = Child<MenuRowInfo>(root, name);
		row.face = Child<TextMesh>(row.gameObject, "face");
		row.animationMesh = Add<Animation>(row.gameObject);
		// Rows start disabled until the level select fills them.
		row.startDisabled = true;
		return row;
	}
}
