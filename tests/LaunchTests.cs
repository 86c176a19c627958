/*
 * Covers boot behaviour, using a helper that builds the boot scene's router object. Three tests
 * cover a first launch, a launch with a prepared save, and a save with the second level unlocked.
 * In the last case the game goes through the blast doors into the intermission and holds passage
 * while a login prompt is up. Preferences set before the global objects are built decide which
 * path each test takes.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class LaunchTests : GameTest {
	// the boot scene's router; it outlives the load, as the intermission waits on its allowPassage
	static GameSwitchIfGameStarted GameSwitch() {
		GameObject go = Root("gameSwitch");
		Add<CommonDontDestroyOnLoad>(go);
		GameSwitchIfGameStarted gameSwitch = Add<GameSwitchIfGameStarted>(go);
		gameSwitch.blackFader = Add<MeshRenderer>(go);
		gameSwitch.loginPrompt = Host.Prefab("loginPrompt").transform;
		Wake(go);
		return gameSwitch;
	}

	[Fact]
	public void FirstLaunchSavesFullVolumesAndANewSaveGoesToTheTitle() {
		StandardGlobal();
		GameSwitchIfGameStarted gameSwitch = GameSwitch();
		Assert.True(Loads("gameStart", 1f));
		Assert.True(gameSwitch.allowPassage);
		Assert.True(gameSwitch.blackFader.enabled);

		Restart();
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_HAS_BEEN_LAUNCHED"));
		Assert.Equal(100, PlayerPrefs.GetInt("SETTINGS_SOUND_VOLUME"));
		Assert.Equal(100, PlayerPrefs.GetInt("SETTINGS_MUSIC_VOLUME"));
		NoScriptErrors();
	}

	[Fact]
	public void ALaunchedSaveKeepsItsVolumesAndLoadsItsLoadoutByName() {
		PlayerPrefs.SetInt("GAME_HAS_BEEN_LAUNCHED", 1);
		PlayerPrefs.SetInt("SETTINGS_SOUND_VOLUME", 25);
		PlayerPrefs.SetInt("SETTINGS_MUSIC_VOLUME", 50);
		// A stored gametype of 2 comes back as the Arcade value checked below.
		PlayerPrefs.SetInt("GRAGE_USET_Gametype", 2);
		PlayerPrefs.SetString("GRAGE_USET_PrimaryWeapon", "Laser");
		// "Sold Off" matches no built item, yet WeaponSupport comes back as pulse, the only
		// support weapon passed to Global.
		PlayerPrefs.SetString("GRAGE_USET_SupportWeapon", "Sold Off");
		PlayerPrefs.SetString("GRAGE_USET_ShipSkin", "Chrome");
		PlayerPrefs.SetInt("GRAGE_USET_CasualLevelsUnlocked_" + SecondLevel, 1);
		PlayerPrefs.SetInt("GRAGE_USET_LevelScores_" + FirstLevel, 1300);
		PlayerPrefs.SetInt("GRAGE_USET_LevelScores_" + SecondLevel, 700);
		PlayerPrefs.SetInt("GRAGE_USET_SavedCredits", 250);
		PlayerPrefs.SetInt("GRAGE_USET_UnlockedPrimaryWeapons_Laser", 1);
		PlayerPrefs.SetInt("GRAGE_USET_PendingUnlocks_Chrome", 1);
		PlayerPrefs.SetString("GRAGE_USET_NextLevel", SecondLevel);
		// The items are built with these names so the stored loadout strings can be matched back
		// to these exact transforms.
		Transform blaster = Weapon("Blaster", Projectile(4f), 0.15f);
		Transform laser = Weapon("Laser", Projectile(6f), 0.1f);
		Transform pulse = Weapon("Pulse", Projectile(2f), 0.3f);
		Transform chrome = Skin("Chrome");
		GameScenes.Global(new Transform[] { blaster, laser }, new Transform[] { pulse },
			new Transform[] { SecondaryWeapon("Missile") }, new Transform[] { Skin("Factory Paint"), chrome });
		Host.Step();

		Assert.Equal(25, Global.settingsSoundVolume);
		Assert.Equal(50, Global.settingsMusicVolume);
		GameUserState state = GameUserState.Instance();
		Assert.Equal(GameUserState.GameType.Arcade, state.CurrentGametype);
		Assert.Same(laser, state.WeaponPrimary);
		Assert.Same(pulse, state.WeaponSupport);
		Assert.Same(chrome, state.ShipSkin);
		// Only the second of three levels has a stored unlock flag, which gives {false, true,
		// false}.
		Assert.Equal(new bool[] { false, true, false }, state.CasualLevelsUnlocked);
		// The third level has no saved score and reads 2000, while the first two keep their saved
		// 1300 and 700.
		Assert.Equal(new int[] { 1300, 700, 2000 }, state.LevelScores);
		Assert.Equal(new Transform[] { laser }, state.UnlockedPrimaryWeapons);
		Assert.Equal(new Transform[] { chrome }, state.PendingUnlocks);
		Assert.Equal(SecondLevel, state.NextLevel);
		// With 250 credits saved, spending 251 fails. Spending exactly 250 then succeeds and
		// writes 0 back to the preferences.
		Assert.False(state.SpendCredits(251));
		Assert.True(state.SpendCredits(250));
		Assert.Equal(0, PlayerPrefs.GetInt("GRAGE_USET_SavedCredits"));
		NoScriptErrors();
	}

	[Fact]
	public void AnUnlockedSecondLevelGoesThroughTheDoorsAndWaitsForTheLoginPrompt() {
		PlayerPrefs.SetInt("GRAGE_USET_CasualLevelsUnlocked_" + SecondLevel, 1);
		PlayerPrefs.SetInt("PLAYER_DEFAULT_LOGIN", 1);
		StandardGlobal();
		GameSwitchIfGameStarted gameSwitch = GameSwitch();
		Host.Run(0.1f);
		Assert.False(gameSwitch.blackFader.enabled);
		Assert.True(Global.hudBlastDoors.animation.IsPlaying("close"));
		Assert.True(Loads("intermission", 1f));

		Assert.True(Host.RunUntil(() => GameObject.Find("loginPrompt(Clone)"), 2f));
		Host.Run(1f);
		// Passage stays closed while the login prompt exists, even a second after the prompt
		// appeared. Destroying the prompt opens passage within 0.1 seconds.
		Assert.False(gameSwitch.allowPassage);
		Object.Destroy(GameObject.Find("loginPrompt(Clone)"));
		Host.Run(0.1f);
		Assert.True(gameSwitch.allowPassage);
		NoScriptErrors();
	}
}
