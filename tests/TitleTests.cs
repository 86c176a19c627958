/*
 * Covers the title screen and the new-game paths. The first test wires tap-to-continue to a Google
 * Play check that shows a prompt. Only once that prompt is gone does it run the easy-skill setter
 * and a new-game starter, and the test checks each stage by prefs, the blast doors and the loaded
 * scene. The second test rebuilds the scene and prefs for each case and reports which scene an
 * in-game new start lands in, given the unlock, skill and tutorial prefs.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class TitleTests : GameTest {
	static void Tap(TouchPhase phase) { Host.Touch(new Vector2(640f, 360f), phase); }

	[Fact]
	public void ATapAfterTheGooglePlayPromptStartsANewCasualGame() {
		StandardGlobal();
		GameObject title = Root("title");
		MenuTapToContinue tap = Add<MenuTapToContinue>(title);
		tap.textMesh = Child<TextMesh>(title, "tapToContinue");
		MenuIntroGooglePlayCheck check = Child<MenuIntroGooglePlayCheck>(title, "googlePlayCheck");
		check.googlePlayPrompt = Host.Prefab("googlePlayPrompt").transform;
		PlayerSkillSet easy = Child<PlayerSkillSet>(title, "easy");
		CommonNewLevel newGame = Child<CommonNewLevel>(title, "newGame");
		newGame.onStart = false;
		newGame.levelName = FirstLevel;
		check.triggerPostGooglePlay = On(easy, newGame);
		tap.triggerOnTap = On(check);
		Wake(title);

		Host.Run(0.5f);
		// The prompt is still absent after this early tap and the next Began, so only the later
		// Ended brings it up.
		Tap(TouchPhase.Ended);
		Host.Run(0.6f);
		Tap(TouchPhase.Began);
		Host.Step();
		Assert.Null(GameObject.Find("googlePlayPrompt(Clone)"));
		Tap(TouchPhase.Ended);
		Host.Step();
		// The accepted tap hides the tap-to-continue text by zeroing its alpha.
		Assert.Equal(0f, tap.textMesh.color.a);
		Assert.NotNull(GameObject.Find("googlePlayPrompt(Clone)"));
		Host.Run(1f);
		// While the prompt is up, the post-prompt triggers have not run, so no skill is saved yet.
		Assert.False(PlayerPrefs.HasKey("PLAYER_SKILL"));

		// Destroying the prompt stands for closing it: easy then saves skill 0, the game type
		// becomes 1, and the blast doors close before the first level loads.
		Object.Destroy(GameObject.Find("googlePlayPrompt(Clone)"));
		Host.Run(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_SKILL", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("GRAGE_USET_Gametype"));
		Assert.True(Global.hudBlastDoors.animation.IsPlaying("close"));
		Assert.True(Loads(FirstLevel, 1f));
		NoScriptErrors();
	}

	// a new game started in a level: a casual player who has the second level goes to the hub (or its tutorial)
	string InGameStartLands(bool secondLevelUnlocked, int skill, bool tutorialDone) {
		// Each case starts from a fresh scene and empty prefs, so no case sees another's unlock or
		// skill.
		Restart();
		PlayerPrefs.DeleteAll();
		if (secondLevelUnlocked) PlayerPrefs.SetInt("GRAGE_USET_CasualLevelsUnlocked_" + SecondLevel, 1);
		PlayerPrefs.SetInt("INTERMISSION_TUTORIAL_COMPLETE", tutorialDone ? 1 : 0);
		StandardGlobal();
		GameObject go = Root("newGame");
		CommonNewLevel newGame = Add<CommonNewLevel>(go);
		newGame.startInGameLevel = true;
		newGame.levelName = FirstLevel;
		newGame.useTriggerBeforehand = true;
		newGame.triggerBeforehand = On(Add<PlayerSkillSet>(go));
		go.GetComponent<PlayerSkillSet>().setSkill = skill;
		Wake(go);
		// Waits up to 2 s for a scene to be loaded; its name is the case's answer.
		Host.RunUntil(() => Application.loadedLevelName != "", 2f);
		Assert.Empty(Host.exceptions);
		return Application.loadedLevelName;
	}

	[Fact]
	public void AnInGameStartGoesToTheHubTheTutorialOrTheLevel() {
		// Only skill 0 with the second level unlocked leaves the first level: it goes to the hub
		// when the tutorial is done, and to the tutorial otherwise.
		Assert.Equal("intermission", InGameStartLands(true, 0, true));
		Assert.Equal("buyzoneTutorial", InGameStartLands(true, 0, false));
		Assert.Equal(FirstLevel, InGameStartLands(true, 1, true));
		Assert.Equal(FirstLevel, InGameStartLands(false, 0, true));
	}
}
