/*
 * Checks that credits, unlocks and level scores written through GameUserState survive a Restart
 * and a fresh global. Adding 300, spending 120 and having a 1000 spend refused leaves 180, and the
 * level's 2500 also becomes the total.
 */
using UnityEngine;
using Xunit;
using static GameScenes;

public class BootTests : GameTest {
	[Fact]
	public void SaveStateSurvivesARestartAndRefusesOverspending() {
		StandardGlobal();
		Host.Step();
		GameUserState state = GameUserState.Instance();
		Assert.True(state.SettingsLoaded);
		state.AddCredits(300);
		Assert.True(state.SpendCredits(120));
		Assert.False(state.SpendCredits(1000));
		Transform pulse = GameMasterObjectLookup.Instance().SupportWeapons[0];
		state.AddUnlockGeneric(pulse);
		state.SetLevelScore(2500, FirstLevel);

		Restart();
		StandardGlobal();
		Host.Step();
		state = GameUserState.Instance();
		Assert.Equal(180, state.SavedCredits);
		Assert.True(state.ItemIsUnlocked(pulse));
		Assert.Equal(2500, state.GetLevelScore(FirstLevel));
		Assert.Equal(2500, state.GetLevelScore("total"));
		NoScriptErrors();
	}
}
