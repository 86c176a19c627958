/*
 * Plays randomly chosen boss animations in a loop, starting a new one on each FixedUpdate in which
 * the previous clip has finished, and choosing from the current phase's clip list. Trigger
 * activates the boss on its first call and raises currentPhase by one on every call. Phase 1 also
 * ends by itself once fewer than 4 objects tagged Special remain. Each phase's audio array is read
 * at the same index as its animation array, so the two must line up.
 */
using UnityEngine;


public class LevelBossScrewer : MonoBehaviour {

	public Animation animationMesh; // Link animator to this script for callbacks

	public string[] phase1AnimationClips;
	public string[] phase2AnimationClips;
	public string[] phase3AnimationClips;

	public AudioClip[] phase1AudioClips;
	public AudioClip[] phase2AudioClips;
	public AudioClip[] phase3AudioClips;

	public AudioController audioController;

	public CommonTriggerTimed[] FireOnDrillAttack;

	private bool screwerActive = false;

	public int currentPhase;

	private int lastUsed = 0;

	public void Trigger() {
		if(!screwerActive) {
			screwerActive = true;
		}

		currentPhase++;
	}

	/// <summary>
	/// Only a clip named drillAttack starts the FireOnDrillAttack triggers.
	/// </summary>
	private void CheckForFire(string s) {
		if(s == "drillAttack") {
			foreach(CommonTriggerTimed ctt in FireOnDrillAttack) {
				ctt.StartCoroutine("Trigger");
			}
		}
	}

	public void FixedUpdate () {
		if(screwerActive) {
			if(currentPhase == 1 && GameObject.FindGameObjectsWithTag("Special").Length < 4) {
				currentPhase++;
			} 

			if(currentPhase == 1 && !animationMesh.isPlaying) {

				int randomPick = 0;

				// Redraws until the index differs from lastUsed, so the same clip never plays
				// twice in a row; with a single clip, the first draw is taken. lastUsed is shared
				// by all phases: if phase 1 ended on index 1, phase 2's first pick from three
				// clips is 0 or 2.
				while(true) {
					randomPick = Random.Range(0, phase1AnimationClips.Length);
					if(randomPick != lastUsed || phase1AnimationClips.Length < 2) {
						lastUsed = randomPick;
						break;
					}
				}

				animationMesh.Play(phase1AnimationClips[randomPick]);

				CheckForFire(phase1AnimationClips[randomPick]);

				AudioClip clip = phase1AudioClips[randomPick];
				if(clip && clip != null) {
					audioController.PlayClip(clip);
				}

			} else if(currentPhase == 2 && !animationMesh.isPlaying) {

				int randomPick = 0; 

				while(true) {
					randomPick = Random.Range(0, phase2AnimationClips.Length);
					if(randomPick != lastUsed || phase2AnimationClips.Length < 2) {
						lastUsed = randomPick;
						break;
					}
				}

				animationMesh.Play(phase2AnimationClips[randomPick]);

				CheckForFire(phase2AnimationClips[randomPick]);

				AudioClip clip = phase2AudioClips[randomPick];
				if(clip && clip != null) {
					audioController.PlayClip(clip);
				}

			} else if(currentPhase == 3 && !animationMesh.isPlaying) {
				int randomPick = 0;
				
				while(true) {
					randomPick = Random.Range(0, phase3AnimationClips.Length);
					if(randomPick != lastUsed || phase3AnimationClips.Length < 2) {
						lastUsed = randomPick;
						break;
					}
				}
				
				animationMesh.Play(phase3AnimationClips[randomPick]);
				
				CheckForFire(phase3AnimationClips[randomPick]);
				
				AudioClip clip = phase3AudioClips[randomPick];
				if(clip && clip != null) {
					audioController.PlayClip(clip);
				}
			}
		}
	}
}
