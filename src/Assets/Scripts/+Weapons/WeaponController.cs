/*
 * Turns one weapon's firing on and off by starting the SetState coroutine on every fire script,
 * and parents the weapon to the player ship when it spawns. Test fire turns firing on or off along
 * with it. In the two test scenes, test fire starts half a second after Start.
 */
using UnityEngine;
using System.Collections;

public class WeaponController : MonoBehaviour {
	public MonoBehaviour[] fireScripts;
	
	// settings
	public bool weaponActive;
	public bool testFire = false;
	
	// meter values (bar is 66 units)
	public float forceRatingDamage;
	public float forceRatingFirerate;

	public void Spawn () {
		transform.parent = Global.playerShip.transform;
		transform.localPosition = Vector3.zero;
	}

	public void Remove () {
		Destroy(gameObject);
	}

	void SetWeaponState(bool state) {
		foreach (var mb in fireScripts) {
			mb.StartCoroutine("SetState", state);
		}
	}
	
	public void SetWeaponActivated (bool setState) {
		// Only a change is forwarded, so repeated calls start no extra firing loops.
		if (weaponActive != setState) {
			weaponActive = setState;
			SetWeaponState(setState);
		}
	}
	
	public void SetWeaponTestFireActivated (bool setState) {
		if (testFire != setState) {
			testFire = setState;
			SetWeaponActivated(setState);
		}
	}

	void Start () {
		if (Application.loadedLevelName == "Weapon Test Arena" || Application.loadedLevelName == "drawcalltest2") {
			StartCoroutine(TestArena());
		}
	}

	IEnumerator TestArena () {
		yield return new WaitForSeconds(0.5f);

		SetWeaponTestFireActivated(true);
	}
}
