/*
 * Drives the in-game pause menu through simulated screen presses. Pausing stops time and music,
 * and resuming brings them back. Leaving a level early banks its credits through a credit claim
 * scene. The options write volume, skill and save erasure to PlayerPrefs and the globals. Every
 * scene the menu loads is registered on the host before the action that loads it.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static IntermissionScenes;
using static TestScenes;

public class PauseMenuTests : GameTest {
	// the scene that pays out the credits of a level left early
	static void CreditClaim() {
		GameObject go = Root("creditClaim");
		HudLevelEndTally tally = TallyRow(go);
		tally.tallySpaceBux = true;
		tally.endTallyMono = Add<CommonTriggerTimed>(go);
		Wake(go);
	}

	[Fact]
	public void PauseFreezesTheLevelAndItsSoundUntilResumedAndLeavingEarlyBanksTheLevelCredits() {
		IntermissionScenes.Global();
		// Registered here so that ReturnToGarage has a scene to load.
		Host.Scene("creditClaim", CreditClaim);
		Host.Step();
		// Starts at 100 credits, so the level's 40 bring the saved total to 140.
		GameUserState.Instance().AddCredits(100);
		Play(null, SecondLevel);
		Host.Run(0.9f);
		Global.currentMusic.Play();
		// The first press at this spot opens no menu. The test waits for the weapons controller to
		// be active before pressing again.
		Press(0.95f, 0.95f);
		Assert.Null(Find<MenuPausedIngame>());
		Assert.True(Host.RunUntil(() => Global.currentWeaponsController.WeaponsControllerActive, 6f));

		Press(0.95f, 0.95f);
		MenuPausedIngame menu = Find<MenuPausedIngame>();
		// While paused, timeScale is 0 and the music stops, but the menu's own sound plays. The
		// ship does not move during a second of run.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Global.currentMusic.source.isPlaying);
		Assert.True(menu.pauseSource.isPlaying);
		Vector3 ship = Global.playerShip.transform.position;
		Host.Run(1f);
		Assert.Equal(ship, Global.playerShip.transform.position);
		menu.ResumeGame();
		Host.Run(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Global.currentMusic.source.isPlaying);
		// After resume, the menu object counts as false because it has been destroyed.
		Assert.False(menu);
		Assert.True(Global.playerShip.transform.position.z > ship.z);

		// The level's 40 credits are banked when the player leaves the level early.
		Global.levelController.levelCredits = 40;
		Press(0.95f, 0.95f);
		Find<MenuPausedIngame>().ReturnToGarage();
		Host.Run(4f);
		Assert.Equal("creditClaim", Application.loadedLevelName);
		Assert.Equal(140, PlayerPrefs.GetInt("GRAGE_USET_SavedCredits"));
		Assert.Equal("0", Find<HudLevelEndTally>().contents.text);
		NoScriptErrors();
	}

	[Fact]
	public void TheOptionsSetTheVolumesAndSkillAndEraseTheSaves() {
		Boot().AddCredits(100);
		EnterHub();
		// A press at this spot in the hub opens the menu, showing the full sound volume and Easy.
		Press(0.85f, 0.95f);
		MenuPausedIngame menu = Find<MenuPausedIngame>();
		Assert.Equal("Sound Volume: 100", menu.soundFXDisplay.text);
		Assert.Equal("Difficulty: Easy", menu.skillDisplay.text);

		menu.SetVolumeSound25();
		menu.SetVolumeMusic0();
		Assert.Equal(25, PlayerPrefs.GetInt("SETTINGS_SOUND_VOLUME"));
		Assert.Equal(0, PlayerPrefs.GetInt("SETTINGS_MUSIC_VOLUME"));
		Assert.Equal(25, Global.settingsSoundVolume);
		Assert.Equal(0, Global.settingsMusicVolume);
		Assert.Equal("Sound Volume: 25", menu.soundFXDisplay.text);
		Assert.Equal("Music Volume: 0", menu.musicDisplay.text);
		// At sound 25 the first two of five boxes show filled. At music 0 only the first does.
		for (int i = 0; i < 5; i++) {
			Assert.Same(i < 2 ? menu.checkboxFilledTexture : menu.checkboxEmptyTexture, menu.soundFXCheckboxes[i].material.GetTexture("_MainTex"));
			Assert.Same(i < 1 ? menu.checkboxFilledTexture : menu.checkboxEmptyTexture, menu.musicCheckboxes[i].material.GetTexture("_MainTex"));
		}

		// ChangeSkill cycles 0 → 1 → 2 → 0 in PLAYER_SKILL. Starting from Easy (0), the labels
		// read Normal, Hard, then Easy.
		string[] skills = { "Normal", "Hard", "Easy" };
		for (int i = 0; i < 3; i++) {
			menu.ChangeSkill();
			Assert.Equal((i + 1) % 3, PlayerPrefs.GetInt("PLAYER_SKILL"));
			Assert.Equal((i + 1) % 3, Global.skill);
			Assert.Equal("Difficulty: " + skills[i], menu.skillDisplay.text);
		}

		// the game boots afresh from the erased save: no credits in the hub, none written back
		Host.Scene("reload", () => Wake(Add<GlobalReturnToInit>(Root("reload")).gameObject));
		Host.Scene("init", () => IntermissionScenes.Global());
		// Starts the erase prompt by name. Triggering the GameKill found afterwards leads to the
		// reload scene one step later.
		menu.StartCoroutine("EraseSavesPrompt");
		Find<GameKill>().Trigger();
		Host.Step();
		Assert.Equal("reload", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("GRAGE_USET_SavedCredits"));
		Assert.False(GameAdController.Instance().bannerExists);
		// Init must load within half a second.
		Assert.True(Loads("init", 0.5f));
		EnterHub();
		Assert.Equal(0, Global.hudCreditsDisplay.targetCredits);
		GameUserState.Instance().AddCredits(5);
		Assert.Equal(5, PlayerPrefs.GetInt("GRAGE_USET_SavedCredits"));
		// Only one GameUserState remains after the reboot.
		Assert.Single(Object.FindObjectsOfType(typeof(GameUserState)));
		NoScriptErrors();
	}
}
