/*
 * Tests the level select menu. Each test opens it from the hub with a press and steps between
 * levels by pressing along one row. The tests check names, best scores, the summed total and the
 * padlocks on locked levels. They also check that a selection survives leaving and reopening the
 * menu, that a locked level keeps the game in the intermission, and that collected intel can be
 * viewed.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static IntermissionScenes;
using static TestScenes;

public class LevelSelectTests : GameTest {
	GameUserState state;
	MenuLevelSelectController select;

	/// <summary>
	/// xUnit creates a new instance for each test, so every test starts from its own booted state.
	/// </summary>
	public LevelSelectTests() { state = Boot(); }

	void OpenLevelSelect() {
		EnterHub();
		Press(0.3f, 0.05f);
		Host.Run(1.5f);
		select = MenuLevelSelectController.Instance();
	}

	void ChangeLevel(int number) {
		// Level n is pressed at x 0.1 times n on the 0.35 row, so level 2 is pressed at (0.2,
		// 0.35). "Total" is reached as number 3.
		Press(0.1f * number, 0.35f);
		Host.Run(0.5f);
	}

	/// <summary>
	/// A row reads as null while its face is hidden in the hierarchy, so a hidden row fails
	/// equality with any expected text.
	/// </summary>
	string Row(MenuRowInfo row) { return row.face.gameObject.activeInHierarchy ? row.face.text : null; }

	[Fact]
	public void AnUnlockedLevelShowsItsNameAndBestScoreAndIsPlayed() {
		state.SetLevelScore(2500, FirstLevel);
		state.SetLevelUnlocked(SecondLevel);
		state.SetLevelScore(1800, SecondLevel);
		state.SetLevelUnlocked("total");
		state.SetNextLevel(SecondLevel);
		OpenLevelSelect();
		Assert.True(select.levelSlider.gameObject.activeSelf && MenuIntermissionController.Instance().cameraLevelSelect.enabled);
		Assert.Equal("CITY BATTLE", Row(select.rowTitle)); // the next level
		foreach (Transform level in select.levelButtons) Assert.False(level.GetComponent<MenuLevelSelectLock>().padlockObject.activeSelf);
		ChangeLevel(1);
		Assert.Equal("EARTH SKY BATTLE", Row(select.rowTitle));
		Assert.Equal("2500", Row(select.rowScore));
		Assert.Equal("TOP SCORE", select.topScoreMesh.text);

		ChangeLevel(3);
		Assert.Equal("TOTAL", Row(select.rowTitle));
		// The total of 4300 is the 2500 and 1800 best scores added together.
		Assert.Equal("4300", Row(select.rowScore));
		Assert.Equal("TOTAL GAME SCORE", select.topScoreMesh.text);
		ChangeLevel(2);
		Assert.Equal("CITY BATTLE", Row(select.rowTitle));
		Assert.Equal("1800", Row(select.rowScore));
		Assert.Equal("TOP SCORE", select.topScoreMesh.text);
		Assert.True(select.levelButtons[1].localScale.x > 1.2f);
		Assert.Equal(-50f, select.levelSlider.localPosition.x, 0);
		// the selected level tapped again, and level select left and opened again: it stays selected
		ChangeLevel(2);
		Assert.Equal("CITY BATTLE", Row(select.rowTitle));
		select.StartCoroutine("ReturnToIntermission");
		Host.Run(2f);
		Press(0.3f, 0.05f);
		Host.Run(1.5f);
		Assert.Equal("CITY BATTLE", Row(select.rowTitle));

		Press(0.5f, 0.35f);
		Host.Run(1.5f);
		Assert.Equal(SecondLevel, Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void ALockedLevelShowsItsPadlockAndIsNotPlayed() {
		OpenLevelSelect();
		Assert.True(select.levelButtons[1].GetComponent<MenuLevelSelectLock>().padlockObject.activeSelf);
		ChangeLevel(2);
		Assert.Equal("??", Row(select.rowTitle));
		Assert.Equal("0", Row(select.rowScore));
		Press(0.5f, 0.35f);
		Host.Run(3f);
		Assert.Equal("intermission", Application.loadedLevelName);
		Assert.Equal(10, Object.FindObjectsOfType(typeof(MenuLevelSelectActivator)).Length);
		NoScriptErrors();
	}

	[Fact]
	public void IntelCollectedInALevelCanBeViewedInLevelSelect() {
		state.SetLevelUnlocked(SecondLevel);
		// an enemy that carries the level's intel, and the variant spawned once it is collected
		Transform carrier = Enemy(8f, 100, 25);
		LevelAddScore intel = carrier.gameObject.AddComponent<LevelAddScore>();
		intel.triggerOnly = intel.saveIntelCollection = true;
		carrier.GetComponent<EnemyController>().triggerOnDeath = On(intel);
		// The carrier's death triggers the intel score, which is marked to save the collection for
		// the second level. The spawn point also holds a second enemy to spawn once that intel is
		// collected.
		Play(l => SpawnPoint(l, carrier, new Vector3(0f, 0f, 500f)).spawnObjectIfIntelCollected = Enemy(8f, 100, 25), SecondLevel);
		Assert.True(Host.RunUntil(() => PlayerPrefs.GetInt("INTEL_COLLECTED_" + SecondLevel) == 1, 30f));

		OpenLevelSelect();
		ChangeLevel(2);
		// The intel button shows only for the level whose intel was saved: it is on for level 2
		// and off for level 1.
		Assert.True(select.intelButton.activeSelf);
		ChangeLevel(1);
		Assert.False(select.intelButton.activeSelf);
		ChangeLevel(2);
		Press(0.6f, 0.35f);
		Host.Run(0.5f);
		MenuIntelDisplay display = MenuIntelDisplay.Instance();
		Assert.True(display.intelObject.activeSelf);
		Assert.Same(GameMasterObjectLookup.Instance().LevelInformation[1].levelIntelTexture, display.intelDisplay.material.GetTexture("_MainTex"));
		Assert.False(select.levelSlider.gameObject.activeSelf);
		NoScriptErrors();
	}
}
