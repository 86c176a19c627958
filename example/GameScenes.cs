// The host's part of the start: builds in code the objects that the game's scenes and prefabs hold in
// the Unity editor (scenes and art are not in the repository), so the scripts can be run on the engine
// stand-in. The tests build their scenes from these same pieces.
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Builds in code the game's persistent root object, its prefabs and the first level. Small helpers
/// make children, sounds and animated objects, and the prefab builders fill in weapons,
/// projectiles, skins, the ship, enemies and HUD parts. Global and Level put these together under a
/// root that Root makes inactive. Wake switches that root on only after everything is wired, so
/// each component's Awake and OnEnable already see their fields set. StandardGlobal and
/// FirstLevelScene give the fixed setup, and the level's prefabs are built fresh on each call.
/// </summary>
public static class GameScenes {
	public const string FirstLevel = "01_earthSkyBattle_batched";
	public const string SecondLevel = "02_cityBattle";

	// ---- building blocks: a scene object is built inactive and woken when wired, as a scene load does

	public static GameObject Root(string name) {
		GameObject go = new GameObject(name);
		// Components added to an inactive object get no Awake until it is switched on, so every
		// field set between Root and Wake is in place before the scripts start.
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		// The child follows its parent's active state. Under an inactive root it stays asleep;
		// under an active parent, its components wake as soon as they are added.
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static T Child<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

	/// <summary>
	/// The parent must be inactive, directly or through its root, because AudioController.Awake
	/// reads source, and source is only assigned after AddComponent returns.
	/// </summary>
	public static AudioController Sound(GameObject parent, string name, bool music = false) {
		GameObject go = Child(parent, name);
		AudioController controller = go.AddComponent<AudioController>();
		controller.source = go.AddComponent<AudioSource>();
		controller.isMusic = music;
		return controller;
	}

	/// <summary>
	/// Switching a root on runs Awake and OnEnable on each object below it that is itself set
	/// active; objects the builders switched off stay asleep.
	/// </summary>
	public static void Wake(params GameObject[] roots) {
		foreach (GameObject go in roots) go.SetActive(true);
	}

	public static Animation Animated(GameObject go, params string[] clips) { return Animated(go, 0.5f, clips); }

	// the object's Animation, with clips of that length
	public static Animation Animated(GameObject go, float length, params string[] clips) {
		// Reuses an Animation already on the object, so repeated calls add clips to one component;
		// each clip from Host.Clip is registered under its own name.
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(Host.Clip(clip, length), clip);
		return animation;
	}

	// ---- prefabs

	public static Transform Projectile(float damage) {
		// A trigger sphere of radius 2, tagged ProjectilePlayer; StandardGlobal gives it damage 4
		// or 2.
		GameObject go = Host.Prefab("projectilePlayer", typeof(ProjectileController), typeof(SphereCollider));
		go.tag = "ProjectilePlayer";
		ProjectileController p = go.GetComponent<ProjectileController>();
		p.damage = damage;
		p.speed = 300f;
		p.projectileLifespan = 1.5f;
		p.despawnOnExit = true;
		SphereCollider c = go.GetComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = 2f;
		return go.transform;
	}

	public static Transform Weapon(string name, Transform projectile, float fireRate) {
		GameObject go = Host.Prefab(name, typeof(InventoryController), typeof(WeaponFireProjectile));
		go.GetComponent<InventoryController>().itemName = name;
		WeaponFireProjectile fire = go.GetComponent<WeaponFireProjectile>();
		fire.fireRate = fireRate;
		fire.useProjectileCache = false;
		// Each weapon has a single spawn spot, 5 units ahead on local z, that fires the given
		// projectile prefab.
		WeaponFireProjectile.ProjectileSpawn spot = new WeaponFireProjectile.ProjectileSpawn();
		spot.projectile = projectile;
		spot.spawnSpotPosition = new Vector3(0f, 0f, 5f);
		fire.spawnSpots = new WeaponFireProjectile.ProjectileSpawn[] { spot };
		fire.audioFire = Sound(go, "audioFire");
		fire.audioExtremeFire = Sound(go, "audioExtremeFire");
		// The WeaponController on the prefab gets this fire script as its only one; the array is
		// replaced, not added to.
		go.GetComponent<WeaponController>().fireScripts = new MonoBehaviour[] { fire };
		return go.transform;
	}

	public static Transform SecondaryWeapon(string name) {
		// Only the item name is set, so loadedShots stays at 0 and WeaponSecondaryController.Fire
		// does nothing until shots are loaded or testFire is set.
		GameObject go = Host.Prefab(name, typeof(InventoryController), typeof(WeaponSecondaryController));
		go.GetComponent<InventoryController>().itemName = name;
		return go.transform;
	}

	public static Transform Skin(string name) {
		GameObject go = Host.Prefab(name, typeof(InventoryController), typeof(SkinSet));
		go.GetComponent<InventoryController>().itemName = name;
		go.GetComponent<SkinSet>().skinTexture = new Texture2D(64, 64);
		return go.transform;
	}

	public static Transform Ship() {
		// Tagged Player, with a trigger sphere of radius 5; Level hands this prefab to LevelStart
		// as generatePlayer.
		GameObject go = Host.Prefab("playerShip", typeof(VehicleShipController), typeof(VehicleSpawnWeapons), typeof(SphereCollider));
		go.tag = "Player";
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<SphereCollider>().radius = 5f;
		VehicleShipController ship = go.GetComponent<VehicleShipController>();
		ship.audio.damageAlarmController = Sound(go, "damageAlarm");
		ship.audio.impactEmitter = Sound(go, "impact");
		ship.deathAudioSource = Child<AudioSource>(go, "deathAudio");
		ship.godModeFx = Child<ParticleSystem>(go, "godModeFx");
		// The shield shockwave child is tagged WorldHit, shakes the camera, and deals world damage
		// to enemies but not to the player. It is built inactive, so it acts only once something
		// switches it on.
		GameObject shockwave = Child(go, "shieldShockwave");
		shockwave.tag = "WorldHit";
		Add<CameraShake>(shockwave);
		Add<WorldDamage>(shockwave).damagePlayer = false;
		Add<SphereCollider>(shockwave).isTrigger = true;
		shockwave.SetActive(false);
		ship.shieldShockwave = shockwave.transform;
		// One hull renderer and one id, 0, for the ship's surface effects.
		ship.effects.surfaceMaterials = new Renderer[] { Child<MeshRenderer>(go, "hull") };
		ship.effects.surfaceMaterialsId = new int[] { 0 };
		return go.transform;
	}

	public static Transform Enemy(float health, int score, int credits) {
		// Tagged Enemy on layer 11, with a trigger sphere of radius 10; FirstLevelScene passes 8
		// health, 100 score and 25 credits.
		GameObject go = Host.Prefab("enemyFighter", typeof(EnemyController), typeof(SphereCollider));
		go.tag = "Enemy";
		go.layer = 11;
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<SphereCollider>().radius = 10f;
		EnemyController enemy = go.GetComponent<EnemyController>();
		enemy.startHealth = health;
		enemy.comboId = 1;
		// Two LevelAddScore components, one for score and one with credits set. Both are
		// triggerOnly and are handed to the enemy as its triggerOnDeath scripts.
		LevelAddScore addScore = Add<LevelAddScore>(go);
		addScore.triggerOnly = true;
		addScore.amount = score;
		LevelAddScore addCredits = Add<LevelAddScore>(go);
		addCredits.triggerOnly = true;
		addCredits.credits = true;
		addCredits.amount = credits;
		enemy.triggerOnDeath = new MonoBehaviour[] { addScore, addCredits };
		return go.transform;
	}

	static Transform HudWeaponsPanel() {
		GameObject go = Host.Prefab("hudWeapons", typeof(HudWeaponsController));
		HudWeaponsController hud = go.GetComponent<HudWeaponsController>();
		// The names in animationClips match the two clips added to the panel's own Animation,
		// which is the only entry in animationMeshes.
		hud.animationMeshes = new Animation[] { Animated(go, "activate", "deactivate") };
		hud.animationClips = new string[] { "activate", "deactivate" };
		hud.primaryWeaponStatusIcon = Child<MeshRenderer>(go, "statusIcon").transform;
		hud.audioActivate = Sound(go, "audioActivate");
		hud.audioDeactivate = Sound(go, "audioDeactivate");
		hud.tutorialAudio = Sound(go, "tutorialAudio");
		hud.loadedAudio = Sound(go, "loadedAudio");
		hud.secondaryWeaponsLoadCounter = Child<TextMesh>(go, "loadCounter");
		hud.secondaryWeaponIcon = Child<MeshRenderer>(go, "secondaryIcon");
		(hud.tutorialSecondaryFire = Child(go, "tutorialSecondaryFire")).SetActive(false); // shown only while they play
		(hud.tutorialShields = Child(go, "tutorialShields")).SetActive(false);
		hud.loadedEmitter = Child<ParticleSystem>(go, "loadedEmitter");
		hud.renderers = new Renderer[] { Child<MeshRenderer>(go, "panel") };
		return go.transform;
	}

	static Transform ScoreCounter() {
		GameObject go = Host.Prefab("scoreCounter", typeof(HudScoreCounter));
		HudScoreCounter counter = go.GetComponent<HudScoreCounter>();
		// Six digit slots, each a child with its own MeshFilter and MeshRenderer.
		counter.digits = new Transform[6];
		for (int i = 0; i < counter.digits.Length; i++) {
			GameObject digit = Child(go, "digit" + i);
			Add<MeshFilter>(digit);
			Add<MeshRenderer>(digit);
			counter.digits[i] = digit.transform;
		}
		// Ten empty meshes, each named after its index, 0 to 9.
		counter.digitMeshes = new Mesh[10];
		for (int i = 0; i < 10; i++) {
			counter.digitMeshes[i] = new Mesh();
			counter.digitMeshes[i].name = i.ToString();
		}
		// The punch curve runs linearly from 1.2 at time 0 to 1 at 0.2, and curveLength matches
		// that last key time.
		counter.punchCurve = AnimationCurve.Linear(0f, 1.2f, 0.2f, 1f);
		counter.curveLength = 0.2f;
		counter.scaler = go.transform;
		return go.transform;
	}

	static HudCreditsDisplay CreditsDisplay(GameObject parent, string name, bool ingame) {
		GameObject go = Child(parent, name);
		HudCreditsDisplay display = Add<HudCreditsDisplay>(go);
		// The ingame flag also sets useLevelCredits on the counter child; Global builds one
		// display of each kind, creditsGarage with false and creditsIngame with true.
		display.ingameDisplay = ingame;
		display.mover = go.transform;
		display.textDisplay = Add<TextMesh>(go);
		GameObject counter = Child(go, "credits");
		Add<TextMesh>(counter);
		display.setCredits = Add<HudSetCredits>(counter);
		display.setCredits.parentDisplay = display;
		display.setCredits.useLevelCredits = ingame;
		display.availableCreditsDisplay = Child(go, "availableCredits");
		display.audioPop = Sound(go, "audioPop");
		display.visibleTransforms = new GameObject[] { counter };
		display.negDisplay = Child<TextMesh>(go, "minusCredits");
		return display;
	}

	// ---- the persistent _Global object: game state, HUD, blast doors, cameras, pools

	public static GameObject Global(Transform[] primaryWeapons, Transform[] supportWeapons, Transform[] secondaryWeapons, Transform[] skins) {
		GameObject root = Root("_Global");
		Add<CommonDontDestroyOnLoad>(root);
		Add<GameController>(root);
		Add<GameUserState>(root);
		Add<SystemWiper>(root);
		Add<InputTouchLog>(root);
		Add<GooglePlayController>(root);
		// Every array passed in must be non-empty. Element 0 of each becomes the default, and the
		// first skin's name becomes InventoryIndex's default player skin.
		Add<InventoryIndex>(root).defaultPlayerSkin = skins[0].name;
		GameMasterObjectLookup lookup = Add<GameMasterObjectLookup>(root);
		lookup.PrimaryWeapons = primaryWeapons;
		lookup.SupportWeapons = supportWeapons;
		lookup.SecondaryWeapons = secondaryWeapons;
		lookup.ShipSkins = skins;
		lookup.PrimaryWeaponDefault = primaryWeapons[0];
		lookup.SupportWeaponDefault = supportWeapons[0];
		lookup.SecondaryWeaponDefault = secondaryWeapons[0];
		lookup.ShipSkinDefault = skins[0];
		lookup.LevelInformation = new GameMasterObjectLookup.LevelInfo[] {
			LevelInfo("EARTH SKY BATTLE", FirstLevel), LevelInfo("CITY BATTLE", SecondLevel), LevelInfo("TOTAL", "total")
		};
		// Entry 2, TOTAL, is the only entry marked useScoreAsTotalScore.
		lookup.LevelInformation[2].useScoreAsTotalScore = true;

		GameObject hud = Child(root, "hudCamera");
		hud.tag = "HudCamera";
		// The HUD camera sits 10000 units along x and the top camera 10000 the other way, both
		// orthographic and far from the main camera near the origin.
		hud.transform.position = new Vector3(10000f, 0f, 0f);
		Add<Camera>(hud).orthographic = true;
		HudGenerate generate = Add<HudGenerate>(hud);
		// The weapons panel and score counter come from Host.Prefab, not as children of the HUD
		// camera.
		generate.weaponsControllers = new Transform[] { HudWeaponsPanel() };
		generate.scoreCounter = ScoreCounter();
		MeshRenderer flash = Add<MeshRenderer>(Child(hud, "whiteFlash")), haze = Add<MeshRenderer>(Child(hud, "redHaze"));
		flash.enabled = haze.enabled = false; // shown only while they play
		Add<HudWhiteFlash>(flash.gameObject);
		Add<HudSetRedHaze>(haze.gameObject);
		Add<GUITexture>(Child(hud, "vignette")).gameObject.AddComponent<HudVignette>();
		HudPauseButton pause = Child<HudPauseButton>(hud, "pauseButtons");
		pause.pauseButton = Child(pause.gameObject, "pause");
		pause.pauseCogButton = Child(pause.gameObject, "pauseCog");
		CreditsDisplay(hud, "creditsGarage", false);
		CreditsDisplay(hud, "creditsIngame", true);
		TextMesh denied = Add<TextMesh>(Child(hud, "deniedText"));
		// HudSetDeniedMessage stores GAME OVER on Awake as the text to restore, then hides the
		// object.
		denied.text = "GAME OVER";
		Add<HudSetDeniedMessage>(denied.gameObject);

		GameObject doors = Child(hud, "blastDoors");
		HudBlastDoors blastDoors = Add<HudBlastDoors>(doors);
		// The doors' Animation gets five clips; the butler and the boss warning get their own
		// Animation components.
		Animated(doors, "open", "close", "transition", "closeButler", "exitButler");
		blastDoors.doorRenderer = Add<MeshRenderer>(doors);
		blastDoors.doorRenderer.sharedMaterials = new Material[2];
		blastDoors.texturesUpper = new Texture[] { new Texture2D(4, 4) };
		blastDoors.texturesLower = new Texture[] { new Texture2D(4, 4) };
		blastDoors.butler = Child(doors, "butler");
		Animated(blastDoors.butler, "entrance", "exit");
		// The butler, backer and boss warning are built inactive, so their components wait until
		// something shows them.
		blastDoors.butler.SetActive(false);
		blastDoors.backer = Child(doors, "backer");
		blastDoors.backer.SetActive(false);
		blastDoors.openSound = Sound(doors, "openSound");
		blastDoors.closeSound = Sound(doors, "closeSound");
		blastDoors.butlerPromptSound = Sound(doors, "butlerPromptSound");
		blastDoors.transitionSound = Sound(doors, "transitionSound");
		blastDoors.unlockChecker = Child<InventoryCheckPendingUnlocks>(doors, "unlockChecker");
		blastDoors.unlockChecker.visualRenderer = Add<MeshRenderer>(blastDoors.unlockChecker.gameObject);
		blastDoors.debugTextMesh = Child<TextMesh>(doors, "debugText");
		// The garage prompt is a separate prefab object, not a child of the doors.
		blastDoors.garagePromptBox = Host.Prefab("garagePrompt").transform;
		blastDoors.bossWarningObject = Child(doors, "bossWarning");
		blastDoors.bossWarningAnim = Animated(blastDoors.bossWarningObject, "activate", "deactivate");
		blastDoors.bossWarningRedOverlay = Child<MeshRenderer>(doors, "bossWarningRed");
		blastDoors.bossWarningAudio = Sound(doors, "bossWarningAudio");
		blastDoors.bossWarningObject.SetActive(false);

		// the camera over the HUD: touches go through it while the HUD camera is off or the butler is up
		GameObject top = Child(root, "topCamera");
		top.tag = "TopCamera";
		top.transform.position = new Vector3(-10000f, 0f, 0f);
		Add<Camera>(top).orthographic = true;
		Add<HudSetTopCamera>(top);

		GameObject mainCamera = Child(root, "mainCamera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0f, 150f, 7.33f);
		mainCamera.transform.eulerAngles = new Vector3(66f, 0f, 0f);
		Add<Camera>(mainCamera);
		// The main camera's AudioSource also serves as CameraAttach's enemyHitSource; CameraAttach
		// registers itself in Global on Awake.
		Add<CameraAttach>(mainCamera).enemyHitSource = Add<AudioSource>(mainCamera);

		// poolName is set while the root is still inactive. So at Wake, each SpawnPool's Awake
		// finds a non-empty name and registers under Projectiles or Inventory; a pool woken with
		// an empty name is never registered.
		Child<SpawnPool>(root, "poolProjectiles").poolName = "Projectiles";
		Child<SpawnPool>(root, "poolInventory").poolName = "Inventory";
		// As music, this sound makes itself Global.currentMusic on Awake and follows the music
		// volume setting.
		Sound(root, "music", true);
		Wake(root);
		return root;
	}

	/// <summary>
	/// The data name feeds both ids: the city level gets board_02_cityBattle and
	/// achievement_02_cityBattle, and TOTAL gets board_total.
	/// </summary>
	static GameMasterObjectLookup.LevelInfo LevelInfo(string levelName, string dataName) {
		GameMasterObjectLookup.LevelInfo info = new GameMasterObjectLookup.LevelInfo();
		info.levelName = levelName;
		info.levelDataName = dataName;
		info.leaderboardId = "board_" + dataName;
		info.achievementId = "achievement_" + dataName;
		return info;
	}

	// ---- a level: its player zone, controller and start, the level's pools, spawn points and end

	public static LevelController Level(string name, string unlockLevel, Transform ship) {
		// The level root stays inactive until the caller wakes it, after the spawn points and end
		// are added.
		GameObject level = Root("level");
		GameObject zone = Child(level, "playerZone"); // the level's own: the ship it holds goes with the level
		Add<PlayerSetZone>(zone);
		Add<PlayerZoneController>(zone).garage = Child(zone, "garage");
		zone.GetComponent<PlayerZoneController>().garage.SetActive(false);
		LevelController controller = Add<LevelController>(level);
		controller.LevelName = name;
		controller.UnlockLevel = unlockLevel;
		Add<LevelStart>(level).generatePlayer = ship;
		LevelComboController combo = Add<LevelComboController>(level);
		// The three combo arrays have two entries each. Entry 0 has no effect; entry 1 has the
		// comboFx prefab and the count 3. Both entries name the Effects pool.
		combo.enemiesRemaining = new int[] { 0, 3 };
		combo.comboFx = new Transform[] { null, Host.Prefab("comboFx").transform };
		combo.pools = new string[] { "Effects", "Effects" };
		GameObject pools = Child(level, "pools");
		pools.tag = "PoolsLevel";
		Add<PoolLevelCache>(pools);
		return controller;
	}

	public static LevelSpawn SpawnPoint(LevelController level, Transform enemy, Vector3 position) {
		// Each spawn point is a child of the level root named spawn, holding the enemy prefab at a
		// world position.
		LevelSpawn spawn = Child<LevelSpawn>(level.gameObject, "spawn");
		spawn.transform.position = position;
		spawn.spawnObject = enemy;
		return spawn;
	}

	public static LevelEnd End(LevelController level, float z) {
		// The end is a child of the level, placed on the z axis at the given distance, with its
		// own endTally prefab.
		LevelEnd end = Child<LevelEnd>(level.gameObject, "end");
		end.transform.position = new Vector3(0f, 0f, z);
		end.endTally = Host.Prefab("endTally").transform;
		return end;
	}

	// the first level as the example plays it: three fighters ahead, the end further on
	public static void FirstLevelScene() {
		// The first level unlocks the second.
		LevelController level = Level(FirstLevel, SecondLevel, Ship());
		Transform fighter = Enemy(8f, 100, 25);
		// Fighters sit at z 500, 700 and 900, and the end at 1300, 400 beyond the last one.
		for (int i = 0; i < 3; i++) SpawnPoint(level, fighter, new Vector3(0f, 0f, 500f + 200f * i));
		End(level, 1300f);
		// Waking last starts every level script with its spawn points and end already in place.
		Wake(level.gameObject);
	}

	public static GameObject StandardGlobal() {
		// Blaster (projectile damage 4, fire rate 0.15) is the primary default and Pulse (damage
		// 2, rate 0.3) the support default; Missile and Factory Paint are the only secondary
		// weapon and skin.
		Transform blaster = Weapon("Blaster", Projectile(4f), 0.15f);
		return Global(new Transform[] { blaster }, new Transform[] { Weapon("Pulse", Projectile(2f), 0.3f) },
			new Transform[] { SecondaryWeapon("Missile") }, new Transform[] { Skin("Factory Paint") });
	}
}
