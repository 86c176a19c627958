/*
 * Tests the end of a level. A helper builds an end tally whose score, kills, bonus and bux rows
 * switch each other on in a chain. Two tests play a one-enemy level to its end. They check what is
 * saved to preferences, the music fade, the tally texts and the doors closing on the garage. They
 * also check that a lower score keeps the stored best while earned credits add to the saved ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class LevelEndTests : GameTest {
	static HudLevelEndTally Row(GameObject tally, string name, GameObject next) {
		HudLevelEndTally row = TallyRow(Child(tally, name));
		// Each row starts inactive and activates the next through postActivate. Bux is built first
		// because it ends the chain with null and the other rows need its object.
		row.postActivate = next;
		row.gameObject.SetActive(false);
		return row;
	}

	// the end tally: score, kills, bonus and space bux rows revealed one after another
	static Transform Tally() {
		GameObject tally = Host.Prefab("endTally");
		HudLevelEndTally bux = Row(tally, "bux", null), bonus = Row(tally, "bonus", bux.gameObject);
		HudLevelEndTally kills = Row(tally, "kills", bonus.gameObject), score = Row(tally, "score", kills.gameObject);
		// Only the score row starts active, so the chain begins at its first row.
		score.gameObject.SetActive(true);
		score.tallyLevelScore = kills.tallyKillCount = bonus.tallyBonus = bux.tallySpaceBux = true;
		// The bonus row writes into the score row's text mesh, which is why "score 1100" appears:
		// the 100 kill score plus the +1000 bonus.
		bonus.scoreTextMesh = score.contents;
		bux.endTallyFunction = Add<HudScoreTallyEnd>(tally);
		bux.endTallyFunction.deactivateSound = Sound(tally, "closeSound");
		bux.endTallyFunction.backgroundFader = Add<RendererLerpMaterial>(tally);
		return tally.transform;
	}

	[Fact]
	public void EndSavesUnlocksScoreAndCreditsFadesTheMusicTalliesAndClosesTheDoorsOnTheGarage() {
		PlayerPrefs.SetInt("GAME_HAS_BEEN_LAUNCHED", 1);
		PlayerPrefs.SetInt("SETTINGS_MUSIC_VOLUME", 40);
		LevelController level = Play(l => {
			SpawnPoint(l, Enemy(8f, 100, 25), new Vector3(0f, 0f, 400f));
			End(l, 700f).endTally = Tally();
			l.UnlockOnCompletion = new Transform[] { GameMasterObjectLookup.Instance().SecondaryWeapons[0] };
			LevelChangeMusic theme = Child<LevelChangeMusic>(l.gameObject, "theme");
			theme.transitionTime = 0.1f;
			Child<LevelTriggerScript>(l.gameObject, "musicCue").scripts = On(theme);
		});
		AudioSource music = Global.currentMusic.source;
		Host.Run(1f);
		Assert.True(music.isPlaying);
		// A music volume setting of 40 gives a source volume of 0.4.
		Assert.Equal(0.4f, music.volume, 3);

		Assert.True(Host.RunUntil(() => level.levelHasEnded, 15f));
		Assert.Equal(1, level.destroyedEnemies);
		Assert.Equal(25, PlayerPrefs.GetInt("GRAGE_USET_SavedCredits"));
		Assert.Equal(1100, PlayerPrefs.GetInt("GRAGE_USET_LevelScores_" + FirstLevel));
		Assert.Equal(1, PlayerPrefs.GetInt("GRAGE_USET_CasualLevelsUnlocked_" + SecondLevel));
		Assert.Equal(SecondLevel, PlayerPrefs.GetString("GRAGE_USET_NextLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("GRAGE_USET_PendingUnlocks_Missile"));
		Host.Run(1.5f);
		Assert.Equal(0.2f, music.volume, 1);
		Host.Run(1.6f);
		Assert.Equal(0f, music.volume);

		// the rows count up on their text meshes, then the doors close on the garage
		HashSet<string> shown = new HashSet<string>();
		Assert.True(Host.RunUntil(() => {
			// Every frame the rows' names and texts go into a set, so any text shown even for one
			// frame is kept. Subset lets intermediate counts appear alongside the expected ones.
			foreach (HudLevelEndTally row in Object.FindObjectsOfType(typeof(HudLevelEndTally))) shown.Add(row.name + " " + row.contents.text);
			return Global.hudBlastDoors.butler.activeSelf;
		}, 20f));
		Assert.Subset(shown, new HashSet<string> { "score 100", "kills 1/1", "bonus +500", "bonus +1000", "score 1100", "bux 25", "bux 0" });
		Assert.True(Global.hudBlastDoors.GetComponent<Animation>().IsPlaying("closeButler"));
		Assert.True(Global.hudBlastDoors.unlockChecker.visualRenderer.enabled);
		Assert.Equal(25, Global.hudCreditsDisplay.targetCredits);
		NoScriptErrors();
	}

	[Fact]
	public void ALowerScoreLeavesTheBestAndCreditsAddToTheSaved() {
		PlayerPrefs.SetInt("GRAGE_USET_LevelScores_" + FirstLevel, 5000);
		PlayerPrefs.SetInt("GRAGE_USET_SavedCredits", 40);
		LevelController level = Play(l => {
			SpawnPoint(l, Enemy(8f, 100, 25), new Vector3(0f, 0f, 400f));
			End(l, 700f);
		});
		Transform local = PathologicalGames.PoolManager.Pools["EnemiesLocal"].transform;
		Assert.Same(Global.playerZone, local.parent);
		Assert.True(Host.RunUntil(() => level.levelHasEnded, 15f));
		Assert.True(Host.RunUntil(() => local.parent == null, 6f)); // the zone's pools are kept
		Assert.Equal(100, level.levelScore);
		Assert.Equal(5000, PlayerPrefs.GetInt("GRAGE_USET_LevelScores_" + FirstLevel));
		// The 40 saved credits plus the enemy's 25 give 65. The stored best of 5000 stays because
		// 100 is lower.
		Assert.Equal(65, PlayerPrefs.GetInt("GRAGE_USET_SavedCredits"));
		NoScriptErrors();
	}
}
