/*
 * Moves the weapon onto the player's ship on Spawn and registers it as the current secondary
 * weapon. Fire starts fireScriptsMethod as a coroutine on each fire script: freely under testFire,
 * otherwise only with a loaded shot, which it spends and reports through RefreshSecondaryLoader.
 */
using UnityEngine;

public class WeaponSecondaryController : MonoBehaviour {
	public MonoBehaviour[] fireScripts;
	public string fireScriptsMethod = "Trigger";

	// settings
	public int loadedShots;
	public bool testFire;

	public void Spawn () {
		transform.parent = Global.playerShip.transform;
		transform.localPosition = Vector3.zero;

		Global.currentSecondaryWeaponController = this;
	}

	public void Remove () {
		if (Global.currentSecondaryWeaponController == this)
			Global.currentSecondaryWeaponController = null;

		Destroy(gameObject);
	}

	void TriggerFireScripts () {
		foreach (var mb in fireScripts) {
			mb.StartCoroutine(fireScriptsMethod);
		}
	}

	public void Fire () {
		if (testFire) {
			TriggerFireScripts();
		}else if (loadedShots > 0) {
			TriggerFireScripts();

			loadedShots--;
			Global.currentWeaponsController.RefreshSecondaryLoader(loadedShots);
		}
	}
}
