/*
 * Builds a screwer boss with three phases of animation and voice clips, Special-tagged plates, a
 * drill trigger and two looping terrain pieces, then watches which clips it plays. Voices
 * registers each name both as an animation clip and as a sound. Watch records the clip starts it
 * sees during a run. PlaysInTurnWithoutRepeats checks those starts against one phase's list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class ScrewerTests : GameTest {
	static string[] phase1 = { "slam", "drillAttack", "spin" }, phase2 = { "rage", "dive" }, phase3 = { "final" };

	/// <summary>
	/// Adds a 0.6 s clip and a 0.5 s sound for each name, in order, so voices[i] matches clips[i].
	/// The check at the end of phase 1 relies on this.
	/// </summary>
	static AudioClip[] Voices(Animation mesh, string[] clips) {
		AudioClip[] voices = new AudioClip[clips.Length];
		for (int i = 0; i < clips.Length; i++) {
			mesh.AddClip(Host.Clip(clips[i], 0.6f), clips[i]);
			voices[i] = Host.Sound(clips[i], 0.5f);
		}
		return voices;
	}

	// the clips the boss starts while the loop runs, in order
	static List<string> Watch(Animation mesh, float seconds) {
		List<string> played = new List<string>();
		string last = null;
		float lastTime = 0f;
		Host.RunUntil(() => {
			foreach (string clip in new string[] { "slam", "drillAttack", "spin", "rage", "dive", "final" }) {
				AnimationState s = mesh[clip];
				// A start is counted when the enabled clip changes or its time goes back, which
				// catches the same clip being replayed.
				if (!s.enabled) continue;
				if (clip != last || s.time < lastTime) played.Add(clip);
				last = clip;
				lastTime = s.time;
			}
			// Always returning false makes RunUntil run for the full number of seconds.
			return false;
		}, seconds);
		return played;
	}

	static void PlaysInTurnWithoutRepeats(List<string> played, string[] clips) {
		// At least four starts, all from the phase's list, with no clip twice in a row unless the
		// list has only one.
		Assert.True(played.Count >= 4);
		for (int i = 0; i < played.Count; i++) {
			Assert.Contains(played[i], clips);
			if (i > 0 && clips.Length > 1) Assert.NotEqual(played[i - 1], played[i]);
		}
	}

	static LevelScrewerReboundGeo Terrain(LevelController level, float z, float threshold) {
		LevelScrewerReboundGeo terrain = Drawn<LevelScrewerReboundGeo>(level, z);
		terrain.transform.localScale = new Vector3(200f, 1f, 100f); // bounds 100 long
		terrain.threshold = threshold;
		return terrain;
	}

	[Fact]
	public void TheScrewerPlaysItsPhasesInTurnAndItsTerrainLoops() {
		LevelController level = Level();
		LevelBossScrewer screwer = At<LevelBossScrewer>(level, 0f, 500f);
		screwer.animationMesh = screwer.gameObject.AddComponent<Animation>();
		screwer.phase1AudioClips = Voices(screwer.animationMesh, phase1);
		screwer.phase2AudioClips = Voices(screwer.animationMesh, phase2);
		screwer.phase3AudioClips = Voices(screwer.animationMesh, phase3);
		screwer.phase1AnimationClips = phase1;
		screwer.phase2AnimationClips = phase2;
		screwer.phase3AnimationClips = phase3;
		screwer.audioController = Sound(screwer.gameObject, "voice");
		GameObject drilling = Child(screwer.gameObject, "drill");
		CommonTriggerTimed drill = Timed(drilling, 0f, Credits(drilling, 1));
		drill.onStart = false;
		screwer.FireOnDrillAttack = new CommonTriggerTimed[] { drill };
		GameObject[] plates = new GameObject[5];
		for (int i = 0; i < plates.Length; i++) (plates[i] = Child(screwer.gameObject, "plate")).tag = "Special";
		// Both triggers at 300 and 1000 fire the screwer.
		TriggerAt(level, 300f, screwer);
		TriggerAt(level, 1000f, screwer);
		// The ground piece has a threshold of 150 and moves down; the sky piece sits at 1000 with
		// a threshold of 500.
		LevelScrewerReboundGeo ground = Terrain(level, 0f, 150f), sky = Terrain(level, 1000f, 500f);
		ground.terrainMovingDown = true;
		Wake(level.gameObject);

		List<string> played = Watch(screwer.animationMesh, 4f);
		PlaysInTurnWithoutRepeats(played, phase1);
		// Each drillAttack start fires the drill trigger, which pays 1 credit, so the credits
		// match the count.
		Assert.Equal(played.FindAll(c => c == "drillAttack").Count, level.levelCredits);
		// The voice playing is the one whose index matches the last animation seen.
		Assert.Equal(screwer.phase1AudioClips[System.Array.IndexOf(phase1, played[played.Count - 1])], screwer.audioController.source.clip);
		Assert.True(screwer.audioController.source.isPlaying);
		Assert.Equal(415f, sky.transform.position.z);

		// Destroying two of the five plates moves the boss to phase 2 within 0.7 s.
		Object.Destroy(plates[0]);
		Object.Destroy(plates[1]);
		Host.Run(0.7f);
		Assert.Equal(2, screwer.currentPhase);
		PlaysInTurnWithoutRepeats(Watch(screwer.animationMesh, 4f), phase2);
		Assert.True(Host.RunUntil(() => screwer.currentPhase == 3, 10f));
		Host.Run(0.7f);
		PlaysInTurnWithoutRepeats(Watch(screwer.animationMesh, 2.5f), phase3);

		// The ground has moved only in whole steps of 190. It stays between 150 behind and 40
		// ahead of the zone, and at or beyond 380. The sky has not moved since phase 1.
		Assert.Equal(0f, ground.transform.position.z % 190f);
		Assert.InRange(ground.transform.position.z - Zone, -150f, 40f);
		Assert.True(ground.transform.position.z >= 380f);
		Assert.Equal(415f, sky.transform.position.z);
		NoScriptErrors();
	}
}
