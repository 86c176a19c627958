/*
 * Drives LevelBossUShip through real hits, timers and hand states, and checks which action clips
 * it plays and in what order. Watch samples the playing clip after each step and records a start
 * whenever the clip changes or restarts. EachRanItsLength then compares the gaps between recorded
 * starts with the clip lengths. The boss field must be set before either helper runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class UShipTests : GameTest {
	LevelBossUShip boss;
	readonly List<string> started = new List<string>();
	readonly List<float> startTimes = new List<float>();

	/// <summary>
	/// The clip, the sound (clip + "Sound") and the particle child (clip + "Fx") share one name and
	/// one length, which lets the test find the action behind the playing clip.
	/// </summary>
	LevelBossUShip.BossAction Action(string clip, float length, params MonoBehaviour[] triggers) {
		LevelBossUShip.BossAction action = new LevelBossUShip.BossAction();
		action.animationClip = Host.Clip(clip, length);
		action.clipToPlay = Host.Sound(clip + "Sound", length);
		action.particlesToPlay = new ParticleSystem[] { Child<ParticleSystem>(boss.gameObject, clip + "Fx") };
		action.triggerScripts = triggers;
		return action;
	}

	// runs the loop, noting each action (or hurt) as its clip starts
	void Watch(float seconds) {
		// Holds the previous sample's clip time, so a drop means the same clip began again.
		float last = float.MaxValue;
		for (float t = 0f; t < seconds; t += Host.frameTime) {
			Host.Step();
			if (!boss.animationMesh.clip) continue;
			AnimationState state = boss.animationMesh[boss.animationMesh.clip.name];
			// For example, roar replaying itself keeps its name, but its time falls from 0.98 to
			// 0.01, and that counts as a new start.
			if (started.Count == 0 || started[started.Count - 1] != state.name || state.time < last) {
				started.Add(state.name);
				startTimes.Add(Time.time);
			}
			last = state.time;
		}
	}

	// every clip ran its whole length before the next one started
	void EachRanItsLength(int from) {
		for (int i = from + 1; i < started.Count; i++) {
			// A gap passes if it lies between 0.01 s under and 0.2 s over the previous clip's
			// length; for leftSwipe at 0.6 s, the next start must come 0.59 to 0.8 s later.
			float ran = startTimes[i] - startTimes[i - 1], length = boss.animationMesh[started[i - 1]].length;
			Assert.True(ran > length - 0.01f && ran < length + 0.2f, started[i - 1] + " ran " + ran);
		}
	}

	[Fact]
	public void ActionsHonourTheHandsRunTheirClipsAndHurtInterruptsUntilStopped() {
		LevelController level = Level();
		GameObject ship = Child(level.gameObject, "uShip");
		boss = Add<LevelBossUShip>(ship);
		boss.animationMesh = Child<Animation>(ship, "mesh");
		boss.audioController = Sound(ship, "voice");
		boss.leftHand = Child(ship, "leftHand");
		boss.rightHand = Child(ship, "rightHand");
		GameObject laser = Off(ship, "laser");
		boss.bossActions = new LevelBossUShip.BossAction[] {
			Action("leftSwipe", 0.6f), Action("rightSwipe", 0.8f, Activates(ship, laser)), Action("slam", 0.7f), Action("roar", 1f) };
		// leftSwipe and rightSwipe need their hand, and slam is allowed only once the left hand is
		// gone, so slam must not appear while both hands are up.
		boss.bossActions[0].leftHandTriggerOnly = true;
		boss.bossActions[1].rightHandTriggerOnly = true;
		boss.bossActions[2].useOnlyIfLeftHandDestroyed = true;
		boss.hurtClip = Host.Clip("hurt", 1.5f);

		// the boss's hull: losing half its health hurts the boss; its entrance starts the actions
		EnemyController hull = Enemy(Child(ship, "hull"), 100f);
		EnemyController.HealthPointTriggerEvent halfHealth = new EnemyController.HealthPointTriggerEvent();
		halfHealth.healthThreshold = 50f;
		halfHealth.triggerScripts = On(boss);
		halfHealth.triggerScriptsMethod = "Hurt";
		hull.healthPointTriggerEvents = new EnemyController.HealthPointTriggerEvent[] { halfHealth };
		// The boss starts acting 0.5 s in.
		Timed(ship, 0.5f, boss);
		Fly(level);

		Watch(5f);
		string last = started[started.Count - 1];
		Assert.True(started.Count >= 5 && started.Contains("rightSwipe") && !started.Contains("slam") && laser.activeSelf);
		Assert.True(boss.audioController.source.isPlaying && boss.audioController.source.clip.name == last + "Sound");
		Assert.True(System.Array.Find(boss.bossActions, a => a.animationClip.name == last).particlesToPlay[0].isPlaying);
		EachRanItsLength(0);

		Host.Run(0.2f);
		// 60 damage takes the hull from 100 to below its 50 threshold, which calls Hurt; the hurt
		// clip must replace the action at once, and every particle must stop.
		Hit(hull, 60f).Trigger();
		Assert.Equal("hurt", boss.animationMesh.clip.name);
		Assert.DoesNotContain(boss.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying);
		int hurtAt = started.Count;
		// With the left hand gone, slam becomes usable and leftSwipe does not.
		boss.leftHand.SetActive(false);
		Watch(6f);
		Assert.Equal("hurt", started[hurtAt]);
		EachRanItsLength(hurtAt);
		Assert.DoesNotContain("leftSwipe", started.GetRange(hurtAt, started.Count - hurtAt));
		Assert.Contains("slam", started);

		boss.Stop();
		int stoppedAt = started.Count;
		Watch(3f);
		// After Stop, at most one more start may be recorded, and then the mesh must fall idle.
		Assert.True(started.Count <= stoppedAt + 1);
		Assert.False(boss.animationMesh.isPlaying);
		NoScriptErrors();
	}

	[Fact]
	public void AnActionWithoutAClipIsFollowedByTheNext() {
		LevelController level = Level();
		boss = Child<LevelBossUShip>(level.gameObject, "uShip");
		boss.animationMesh = Add<Animation>(boss.gameObject);
		boss.audioController = Sound(boss.gameObject, "voice");
		boss.leftHand = boss.rightHand = Child(boss.gameObject, "hand");
		boss.bossActions = new LevelBossUShip.BossAction[] { Action("call", 1f, Credits(boss.gameObject, 1)) };
		// With no clip to wait on, the lone action is expected to repeat without stalling, taking
		// levelCredits above 1 within 0.5 s.
		boss.bossActions[0].animationClip = null;
		Wake(level.gameObject);
		boss.StartCoroutine("Trigger");
		Host.Run(0.5f);
		Assert.True(level.levelCredits > 1);
		NoScriptErrors();
	}
}
