/*
 * Fires its hitscan beams in rounds. SetState(true) starts a loop that activates each beam in
 * turn, pausing delayBetweenSpawnSpots between beams and fireRate between rounds, and the loop
 * runs until SetState(false).
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(WeaponController))]
public class WeaponFireRaytrace : MonoBehaviour {
	// hitscan beams
	public ProjectileHitscanController[] beams;
	public float delayBetweenSpawnSpots;
	public float fireRate;

	// audio
	public AudioController audioFire;

	private bool firingActivated;
	private int firingLoop;

	// gun comparison functions

	public float ReturnFirerateRating () {
		// Example: fireRate 0.1, three beams and delay 0.02 give ((0.2×3)−0.06)×0.8 = 0.432.
		var fireRating = (((0.3f-fireRate) * beams.Length) - (delayBetweenSpawnSpots * beams.Length)) * 0.8f;
		if (fireRating < 0) fireRating = 0;
		return fireRating;
	}

	public float ReturnDamageRating () {
		return beams[0].damage / 3f;
	}

	IEnumerator StartFiringLoop() {
		// Each start bumps firingLoop, so a loop left over from an earlier start exits at its next
		// check instead of firing alongside the new one.
		int loop = ++firingLoop;
		while(firingActivated && loop == firingLoop) {
			for (var i = 0; i < beams.Length; i++) {
				beams[i].StartCoroutine(beams[i].ActivateHitscan(i, gameObject));
				yield return new WaitForSeconds(delayBetweenSpawnSpots);
			}

			yield return new WaitForSeconds(fireRate);
		}
	}

	// weapon controller
	public void SetState (bool state) {
		if (state) {
			// enable weapon
			firingActivated = true;
			StartCoroutine(StartFiringLoop());

			audioFire.Play();
		}else{
			// disable weapon
			firingActivated = false;
			audioFire.Stop();
		}
	}
}
