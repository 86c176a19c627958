/*
 * Toggles the credits preview. If setAvailableCredits is set, it adds the selected inventory
 * item's value to the display after 0.1 s; otherwise it restores the credits.
 */
using UnityEngine;
using System.Collections;

public class HudCreditsDisplayToggleAvailableCredits : MonoBehaviour {

	public bool setAvailableCredits;
	public bool disableWithDisplayOnly;
	
	public void Trigger() {
		Debug.Log("AVAIL CRED: " + transform.name);
		if (setAvailableCredits) {
			StartCoroutine(DelayedActivation());
		} else {
			Global.hudCreditsDisplay.RestoreAvailableCredits(disableWithDisplayOnly);
		}
	}
	
	private IEnumerator DelayedActivation() {
		yield return new WaitForSeconds(0.1f);
		Global.hudCreditsDisplay.SetAvailableCredits(Global.inventoryIndex.currentInventorySelected.itemValue);
	}
}
