/*
 * Copies this button's inventory item into the global selection, which HudWeaponStats picks up on
 * its next physics step.
 */
using UnityEngine;

public class HudButtonSetInventoryIndexToInventory : MonoBehaviour {

	public void Trigger () {
		Global.inventoryIndex.currentInventorySelected=GetComponent<HudButtonCommon>().controller;
	}
}
