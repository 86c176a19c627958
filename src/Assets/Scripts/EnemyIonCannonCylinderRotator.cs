/*
 * Drives a rotating cylinder of weapons. It first spins with every weapon's controller inactive,
 * then repeatedly turns to a random surviving weapon. That weapon is activated and fired for 2.2
 * seconds. When no weapon has health left, an error sound plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyIonCannonCylinderRotator : MonoBehaviour {
	
	
	[System.Serializable]
	public class Audio {
		public AudioController barrelSpin;
		public AudioSource error;
	}
	
	public EnemyIonCannonCylinderWeapon[] attachedWeapons;
	
	public Audio audio;
	
	EnemyIonCannonCylinderWeapon lastWeapon;
	
	public List<EnemyIonCannonCylinderWeapon> TestWeapons;
	
	public void Start () {
		StartCoroutine(StartSpin());
	}
	
	public IEnumerator StartSpin () {
		// The int overload is used, so the spin lasts 3 or 4 seconds.
		float st = Random.Range(3,5);
		
		// First lets roll to a starting point
		foreach(EnemyIonCannonCylinderWeapon w in attachedWeapons) {
			w.controller.enemyActive = false;
		}
		
		while(st > 0) {
			st -= Time.deltaTime;
			transform.Rotate( Vector3.forward * 150 * Time.deltaTime);
			yield return null;
		}
		
		StartCoroutine(RollToRandomWeapon());
		
	}
	
	public IEnumerator RollToRandomWeapon () {
		while(true) {
			List<EnemyIonCannonCylinderWeapon> validWeapons = new List<EnemyIonCannonCylinderWeapon>();
			foreach(EnemyIonCannonCylinderWeapon cw in attachedWeapons) {
				if(cw != null && cw.controller.currentHealth > 0 && cw != lastWeapon)
					validWeapons.Add(cw);
			}
			// The last weapon repeats only when it is the sole survivor.
			if(validWeapons.Count == 0 && lastWeapon != null && lastWeapon.controller.currentHealth > 0)
				validWeapons.Add(lastWeapon);
			
			if(validWeapons.Count == 0) break;
			
			// Play the barrel rotation sound
			if(audio.barrelSpin) {
				audio.barrelSpin.Play();
			}
			
			// randomly pick a weapon
			TestWeapons = validWeapons;
			EnemyIonCannonCylinderWeapon w = validWeapons[Random.Range(0,validWeapons.Count)];
			if(w != null)
				lastWeapon = w; 
			
			
			float t = 0;
			float startGunRotation = transform.eulerAngles.z;
			float target = w.transform.eulerAngles.z;
			
			while(t < 1) {
				// Turns over about one second from the current Z angle to that angle minus the
				// chosen weapon's Z angle.
				float newz = Mathf.LerpAngle(startGunRotation,startGunRotation-target,t*1);
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, newz);
				t += Time.deltaTime;
				yield return null;
			}
			
			// The controller is active only in this 2.2 second window, so the weapon takes hits
			// only then.
			w.controller.enemyActive = true;
			w.StartCoroutine("Fire");
			
			yield return new WaitForSeconds(2.2f);
			
			
			w.controller.enemyActive = false;
			
			yield return null;
		}
		
		audio.error.Play();
		
		Debug.Log("Process complete...");
	}
	
}
