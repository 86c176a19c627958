/*
 * Drives a boss that, after a 3 second lead-in, fires one randomly chosen EnemyFire every 3 to 5
 * seconds. It can also run a charged beam attack: the charge particles play first, and 0.5 s later
 * the beam cores switch on for 6 s. The shared specialActionActive flag links the two parts: the
 * beam sets it for its whole run, and the loop checks it before each shot and skips firing while
 * it is set.
 */
using UnityEngine;
using System.Collections;

public class LevelBossBuzzard : MonoBehaviour {

	public EnemyFire[] fireScripts;

	public ParticleSystem[] beamCharge;

	public GameObject[] beamCore;

	private bool specialActionActive = false;

	private void BuzzardBeamFire() {
		specialActionActive = true;

		for(int i = 0; i < beamCharge.Length; i++) {
			beamCharge[i].Play(true);
		}

		StartCoroutine(BuzzardBeamActivateCore());
	}

	private IEnumerator BuzzardBeamActivateCore() {
		yield return new WaitForSeconds(0.5f);

		for(int i = 0; i < beamCore.Length; i++) {
			beamCore[i].SetActive(true);
		}

		yield return new WaitForSeconds(6f);

		for(int i = 0; i < beamCore.Length; i++) {
			beamCore[i].SetActive(false);
		}

		specialActionActive = false;
	}

	private void BuzzardFire() {
		int randomPick = Random.Range(0, fireScripts.Length);

		fireScripts[randomPick].StartCoroutine("Trigger");
	}

	private IEnumerator BuzzardLoop() {

		float randomWaitTime = 0;

		yield return new WaitForSeconds(3f);

		while(true) {

			if(!specialActionActive) {
				BuzzardFire();
			}

			randomWaitTime = Random.Range(0f,2f);
			yield return new WaitForSeconds(3f + randomWaitTime);
		}
	}

	void Start () {
		StartCoroutine(BuzzardLoop());
	}
}
