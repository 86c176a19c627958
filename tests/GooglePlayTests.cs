/*
 * Checks the level select's leaderboard path against PlayGamesPlatform. On success it must open a
 * sign-in prompt, wait for it to close, post the saved level score and show that level's board. On
 * failure it must clear the default-login preference and post nothing.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class GooglePlayTests : GameTest {
	// the level select as the hub shows it, its leaderboard button not yet pressed
	static MenuLevelSelectController LevelSelect() {
		GameObject go = Root("hub");
		MenuLevelSelectController select = IntermissionScenes.LevelSelect(go);
		select.menuLevelSelect = Host.Prefab("levelSelectMenu").transform;
		// the sign-in prompt logs in as it opens and closes itself on either answer
		GameObject prompt = Host.Prefab("googlePlayLogin", typeof(MenuGooglePlayLogin), typeof(CommonRealDestroy));
		MenuGooglePlayLogin login = prompt.GetComponent<MenuGooglePlayLogin>();
		login.loginOnStart = true;
		// Success and failure both trigger the same CommonRealDestroy, so the prompt leaves either
		// way.
		login.triggerOnSuccess = login.triggerOnFailure = On(prompt.GetComponent<CommonRealDestroy>());
		select.promptGooglePlayLogin = prompt.transform;
		Wake(go);
		return select;
	}

	static PlayGamesPlatform OpenLeaderboardAfterSignIn() {
		// The saved score of 1300 for the first level is what must reach the board.
		PlayerPrefs.SetInt("GRAGE_USET_LevelScores_" + FirstLevel, 1300);
		StandardGlobal();
		MenuLevelSelectController select = LevelSelect();
		// One step lets the woken objects start before the leaderboard coroutine runs.
		Host.Step();
		select.StartCoroutine("LoadLevelLeaderboard");
		Host.Run(0.5f);
		Assert.NotNull(GameObject.Find("googlePlayLogin(Clone)"));
		// The prompt must close by itself within 4 s; 2 s later the level select menu must be
		// present again.
		Assert.True(Host.RunUntil(() => !GameObject.Find("googlePlayLogin(Clone)"), 4f));
		Host.Run(2f);
		Assert.NotNull(GameObject.Find("levelSelectMenu(Clone)"));
		return (PlayGamesPlatform)Social.Active;
	}

	[Fact]
	public void TheLeaderboardButtonSignsInThenPostsAndShowsTheLevelScore() {
		PlayGamesPlatform platform = OpenLeaderboardAfterSignIn();
		Assert.True(GooglePlayController.Instance().loggedIn);
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_DEFAULT_LOGIN"));
		Assert.Equal(1300, platform.reportedScores["board_" + FirstLevel]);
		Assert.Equal("board_" + FirstLevel, platform.lastLeaderboardShown);
		NoScriptErrors();
	}

	[Fact]
	public void AFailedSignInClearsTheDefaultLoginAndShowsNoLeaderboard() {
		PlayerPrefs.SetInt("PLAYER_DEFAULT_LOGIN", 1);
		// The preference set to 1 beforehand must read 0 once the sign-in has failed.
		PlayGamesPlatform.signInFails = true;
		PlayGamesPlatform platform = OpenLeaderboardAfterSignIn();
		Assert.False(GooglePlayController.Instance().loggedIn);
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_DEFAULT_LOGIN"));
		Assert.Empty(platform.reportedScores);
		Assert.Null(platform.lastLeaderboardShown);
		NoScriptErrors();
	}
}
