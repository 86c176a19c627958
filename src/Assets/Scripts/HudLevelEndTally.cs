/*
 * One panel of the level-end summary, animated each time it is enabled. The upper and lower halves
 * appear 0.25 s apart. Then a number counts up: the level score, kills out of total, or a no-death
 * bonus of 1000 or 0. With tallySpaceBux, it instead moves this level's credits into the credits
 * display. The normal path then activates postActivate if it is set. The credits path ends by
 * starting Trigger on endTallyMono or endTallyFunction.
 */
using UnityEngine;
using System.Collections;

public class HudLevelEndTally : MonoBehaviour {

	public GameObject upper;
	public GameObject lower;
	
	public TextMesh contents;
	public ParticleSystem coinParticles;
	
	public Animation animationMesh;
	public GameObject postActivate;
	
	public bool tallyLevelScore;
	public bool tallyKillCount;
	public bool tallyBonus;
	public bool tallySpaceBux;
	public AudioController audioTallyUp;
	public AudioController audioTallyFinal;
	public AudioController audioScoreBonus;
	
	public Animation scoreAnimationMesh;
	public TextMesh scoreTextMesh;
	
	public AudioController closingSound;
	
	public MonoBehaviour endTallyMono;
	public HudScoreTallyEnd endTallyFunction;
	
	public AudioSource audioMoney;
	public AudioController audioMoneyFinal;
	
	void OnEnable() {
		upper.SetActive(false);
		lower.SetActive(false);
		StartCoroutine(Reveal());
	}
	
	private IEnumerator Reveal() {
		yield return new WaitForSeconds(0.25f);
		upper.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		lower.SetActive(true);
		
		if (!tallySpaceBux) {
			
			int current = 0;
			int target = 0;
			string prefix = string.Empty;
			string postfix = string.Empty;
			
			// The first true flag wins. With none set, target stays 0 and the loop is skipped.
			if (tallyLevelScore) {
				target = Global.levelController.levelScore;
			} else if (tallyKillCount) {
				target = Global.levelController.destroyedEnemies;
				postfix = "/" + Global.levelController.totalEnemies.ToString();
			} else if (tallyBonus) {
				if (Global.levelController.PlayerHasNoDeathBonus)
					target = 1000;
				else
					target = 0;
				prefix = "+";
			}
			
			// Toggles each step, so the tally sound plays on every other step.
			bool tallyOffset = false;
			while (current < target) {
				if (tallyOffset == false) {
					audioTallyUp.Play();
					tallyOffset = true;
				} else
					tallyOffset = false;
				// Steps shrink as current nears the target. A bonus of 1000 counts in ten steps of
				// 100. The kill count always steps by 5.
				if (!tallyKillCount) {
					if (current < target - 10000) {
						current += 2500;
					} else if (current < target - 1000) {
						current += 500;
					} else if (current < target - 50) {
						current += 100;
					} else {
						current += 5;
					}
				} else {
					current += 5;
				}
				// A step can overshoot the target, so the text is clamped to the target.
				if (current < target)
					contents.text = prefix + current.ToString() + postfix;
				else
					contents.text = prefix + target.ToString() + postfix;
				yield return new WaitForSeconds(0.04f);
			}
			
			contents.text = prefix + target.ToString() + postfix;
			audioTallyFinal.Play();
			
			animationMesh.Play("punch");
			
			yield return new WaitForSeconds(0.1f);
			
			// tallySpaceBux is always false inside this branch, so this runs for the bonus panel,
			// or a panel with no flag, when the no-death bonus applies. Only the shown score text
			// gets +1000.
			if (!tallyLevelScore && !tallyKillCount && !tallySpaceBux && Global.levelController.PlayerHasNoDeathBonus) {
				
				yield return new WaitForSeconds(0.25f);
				
				scoreAnimationMesh.Play("punch");
				int getScore = Global.levelController.levelScore + 1000;
				yield return new WaitForSeconds(0.1f);
				scoreTextMesh.text = getScore.ToString();
				
				audioScoreBonus.Play();
				
				yield return new WaitForSeconds(1f);
			}
			
			if (postActivate) {
				postActivate.SetActive(true);
			}
		} else {
			StartCoroutine(CollectSpaceBux());
		}
	}
	
	private void PlayClosingSound() {
		closingSound.Play();
	}
	
	private IEnumerator CollectSpaceBux() {
		int levelCredits = 0;
		// With no level controller, the leave-early credits are added to the saved total here and
		// then tallied.
		if (Global.levelController) {
			levelCredits = Global.levelController.levelCredits;
		} else {
			if (Global.leaveEarlyCreditCollect != 0) {
				GameUserState.Instance().AddCredits(Global.leaveEarlyCreditCollect);
				levelCredits = Global.leaveEarlyCreditCollect;
			}
		}
		
			// The display starts at the saved total minus this level's credits. Each step moves
			// the same amount from levelCredits to currentCredits.
			int currentCredits = GameUserState.Instance().SavedCredits - levelCredits;
			contents.text = levelCredits.ToString();
			Global.hudCreditsDisplay.targetCredits = currentCredits;
			yield return new WaitForSeconds(0.25f);
			Global.hudCreditsDisplay.RevealVisibility();
			Global.hudCreditsDisplay.Reveal();
			Debug.Log(Global.hudCreditsDisplay.name);
			yield return new WaitForSeconds(1f);
			coinParticles.Play();
			
			audioMoney.Play();
			
			// For example, 1230 credits take 3 steps of 100 to reach 930, 88 steps of 10 to reach
			// 50, then 10 steps of 5 to reach 0.
			while (levelCredits > 0) {
				if (levelCredits > 1000) {
					levelCredits -= 100;
					currentCredits += 100;
				} else if (levelCredits > 50) {
					levelCredits -= 10;
					currentCredits += 10;
				} else {
					levelCredits -= 5;
					currentCredits += 5;
				}
				Global.hudCreditsDisplay.targetCredits = currentCredits;
				if (levelCredits > 0) 
					contents.text = levelCredits.ToString();
				else
					contents.text = "0";
				yield return new WaitForSeconds(0.04f);
			}
			
			coinParticles.enableEmission = false;
			
			audioMoney.Stop();
			audioMoneyFinal.Play();
			
			// Resets the target to the exact saved total. This corrects the overshoot when the
			// last 5-step goes below zero, as with 3 credits left.
			Global.hudCreditsDisplay.SyncCredits();
			yield return new WaitForSeconds(2.5f);
			// With no endTallyMono, Trigger starts right away on endTallyFunction. Otherwise the
			// credits panel is hidden first and Trigger starts 0.5 s later.
			if (endTallyMono == null) {
				endTallyFunction.StartCoroutine("Trigger");
			} else {
				Global.hudCreditsDisplay.Hide();
				yield return new WaitForSeconds(0.5f);
				endTallyMono.StartCoroutine ("Trigger");
			}
	}
}
