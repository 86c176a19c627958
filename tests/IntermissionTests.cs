/*
 * Checks the intermission hub from entry to the next level. A booted save with two pending
 * unlocks, 250 credits and an unlocked, queued second level enters the hub and shows one unlock
 * prompt per press. After the last prompt the main menu appears with an intermission banner and
 * the credits, and a further press loads the queued level. The assertions also check the saved
 * preferences and the achievement progress reported to the Play Games platform.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static GameScenes;
using static IntermissionScenes;
using static TestScenes;

public class IntermissionTests : GameTest {
	[Fact]
	public void PendingUnlocksShowOneTouchAtATimeThenTheHubOpensAndLeavesForTheNextLevel() {
		GameUserState state = Boot();
		Transform laser = GameMasterObjectLookup.Instance().PrimaryWeapons[1], chrome = GameMasterObjectLookup.Instance().ShipSkins[1];
		state.AddPendingUnlock(laser);
		state.AddPendingUnlock(chrome);
		state.AddCredits(250);
		state.SetLevelUnlocked(SecondLevel);
		state.SetNextLevel(SecondLevel);
		EnterHub();

		Assert.True(Global.inIntermission);
		MenuUnlockPrompts prompts = Find<MenuUnlockPrompts>();
		Assert.Equal("Laser", prompts.title.text);
		Assert.Equal("UNLOCKED!", prompts.subText.text);
		Assert.Same(laser.GetComponent<InventoryController>().icon, prompts.icon.material.GetTexture("_MainTex"));
		// Both items already count as unlocked while the first prompt is still on screen, and the
		// laser's pending key reads 0. So the prompts only display unlocks that were already
		// committed.
		Assert.True(state.ItemIsUnlocked(laser) && state.ItemIsUnlocked(chrome));
		Assert.Equal(0, PlayerPrefs.GetInt("GRAGE_USET_PendingUnlocks_Laser"));
		Assert.Equal(1, PlayerPrefs.GetInt("GRAGE_USET_UnlockedSkins_Chrome"));
		Assert.Null(GameObject.Find("menuMain(Clone)"));

		Press(0.5f, 0.6f);
		Assert.Equal("Chrome", prompts.title.text);
		Press(0.5f, 0.6f);
		Host.Run(1f);
		Assert.False(prompts);
		Assert.NotNull(GameObject.Find("menuMain(Clone)"));
		Assert.True(GameAdController.Instance().bannerShown);
		Assert.Equal(GameAdController.AdType.Intermission, GameAdController.Instance().bannerType);
		Assert.True(Global.hudCreditsDisplay.setCredits.gameObject.activeSelf);
		Assert.Equal("250", Global.hudCreditsDisplay.setCredits.GetComponent<TextMesh>().text);
		// the second level unlocked: the first one's achievement is reported
		PlayGamesPlatform play = (PlayGamesPlatform)Social.Active;
		Assert.Equal(100.0, play.reportedProgress["achievement_" + FirstLevel]);
		Assert.False(play.reportedProgress.ContainsKey("achievement_" + SecondLevel));

		Press(0.4f, 0.05f);
		Host.Run(1.2f);
		Assert.Equal(SecondLevel, Application.loadedLevelName);
		Assert.False(Global.inIntermission);
		Assert.False(GameAdController.Instance().bannerExists);
		NoScriptErrors();
	}
}
