/*
 * Tests the HUD blast doors' level changes by stepping the host engine. It covers a plain level
 * switch with its close and open clips and sounds, and the retry and garage-or-next-level buttons
 * that leave through the butler doors. It also checks which scene the garage button loads
 * depending on the intermission tutorial flag.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class BlastDoorTests : GameTest {
	/// <summary>
	/// True while the doors' animation plays the named clip; the tests poll it to see which stage
	/// of a transition is running.
	/// </summary>
	static bool Playing(string clip) { return Global.hudBlastDoors.animation.IsPlaying(clip); }

	[Fact]
	public void SwitchingLevelClosesTheDoorsLoadsTheSceneAndReopens() {
		StandardGlobal();
		// The SecondLevel scene only creates and wakes a cityBlock object, so finding that object
		// after the load proves the switch happened.
		Host.Scene(SecondLevel, () => Wake(Root("cityBlock")));
		Host.Step();
		GameAdController ads = GameAdController.Instance();
		ads.CreateBannerAd(GameAdController.AdType.Ingame);
		ads.RevealBannerAd();
		// as a death leaves them
		Global.redHaze.enabled = true;
		Global.playerIsAlive = false;

		// The test expects the banner still shown at 0.4 s and the level loaded within the next
		// 0.2 s with the banner gone and death state cleared. The open clip must start only after
		// a further 0.5 s.
		Global.hudBlastDoors.RequestSwitchLevel(SecondLevel, 0, 0.5f, 0.6f);
		Host.Step();
		Assert.True(Playing("close"));
		Assert.True(Global.hudBlastDoors.closeSound.source.isPlaying);
		Host.Run(0.4f);
		Assert.True(ads.bannerShown);
		Assert.True(Loads(SecondLevel, 0.2f));
		Assert.NotNull(GameObject.Find("cityBlock"));
		Assert.False(ads.bannerExists);
		Assert.False(Global.redHaze.enabled);
		Assert.True(Global.playerIsAlive);
		Host.Run(0.5f);
		Assert.False(Playing("open"));
		Assert.True(Host.RunUntil(() => Playing("open"), 0.2f));
		Assert.True(Global.hudBlastDoors.openSound.source.isPlaying);
		NoScriptErrors();
	}

	[Fact]
	public void RetryGoesThroughTheButlerDoorsToTheLevelLastStarted() {
		PlayerPrefs.SetString("NEXT_LEVEL", FirstLevel);
		StandardGlobal();
		GameObject go = Root("retryButton");
		CommonBlastDoorsGotoLevel retry = Add<CommonBlastDoorsGotoLevel>(go);
		retry.loadNextLevel = true;
		retry.withButlerDoors = true;
		retry.setGarageFlag = true;
		Wake(go);
		Host.Step();
		GameAdController.Instance().CreateBannerAd(GameAdController.AdType.Intermission);

		// Starts the button's Trigger coroutine by name; one step later the butler exit clip must
		// be playing and the banner gone.
		retry.StartCoroutine("Trigger");
		Host.Step();
		Assert.True(Playing("exitButler"));
		Assert.False(GameAdController.Instance().bannerExists);
		Assert.True(Global.transitionGotoGarage);
		Assert.True(Loads(FirstLevel, 1f));
		NoScriptErrors();
	}

	// the tally's end shows the butler and his prompt; its buttons leave through the quiet change
	static MenuGotoGarageOrNextLevel ButlerOffer(bool gotoGarage) {
		StandardGlobal();
		GameObject go = Root("garagePromptButton");
		MenuGotoGarageOrNextLevel button = Add<MenuGotoGarageOrNextLevel>(go);
		button.gotoGarage = gotoGarage;
		Wake(go);
		Host.Step();
		Global.hudBlastDoors.CloseGarage(0);
		Host.Step();
		return button;
	}

	[Fact]
	public void TheButlerOffersTheGarageAndSendsThePlayerOnQuietly() {
		PlayerPrefs.SetString("GRAGE_USET_NextLevel", SecondLevel);
		MenuGotoGarageOrNextLevel nextLevel = ButlerOffer(false);
		HudBlastDoors doors = Global.hudBlastDoors;
		Assert.True(Playing("closeButler"));
		Assert.True(doors.butler.activeSelf);
		Assert.True(doors.butler.animation.IsPlaying("entrance"));
		Assert.True(InputTouchLog.Instance().useTopCamera);
		// Closing into the garage prompt asks for exactly one interstitial.
		Assert.Equal(1, GameAdController.Instance().interstitialsRequested);
		Host.Run(0.5f);
		Assert.True(doors.backer.activeSelf);
		Assert.True(doors.butlerPromptSound.source.isPlaying);
		Assert.True(Host.RunUntil(() => GameObject.Find("garagePrompt(Clone)"), 3f));

		nextLevel.StartCoroutine("Trigger");
		Host.Step();
		Assert.True(Playing("exitButler"));
		Host.Run(1.8f);
		// Nothing is loaded 1.8 s after the button; the load must land within the next 0.3 s.
		Assert.Equal("", Application.loadedLevelName);
		Assert.True(Loads(SecondLevel, 0.3f));
		Assert.False(doors.butler.activeSelf);
		Assert.False(doors.backer.activeSelf);
		Assert.False(InputTouchLog.Instance().useTopCamera);
		Assert.True(Host.RunUntil(() => Playing("open"), 0.6f));
		NoScriptErrors();
	}

	[Fact]
	public void TheGarageButtonGoesToTheTutorialUntilItIsDone() {
		// Runs the flow twice from a fresh Restart: tutorial flag 0 must load buyzoneTutorial, and
		// 1 must load intermission.
		foreach (int done in new int[] { 0, 1 }) {
			Restart();
			PlayerPrefs.SetInt("INTERMISSION_TUTORIAL_COMPLETE", done);
			ButlerOffer(true).StartCoroutine("Trigger");
			Assert.True(Loads(done == 1 ? "intermission" : "buyzoneTutorial", 2.2f));
		}
		NoScriptErrors();
	}
}
