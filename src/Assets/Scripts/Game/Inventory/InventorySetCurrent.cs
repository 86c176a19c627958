using UnityEngine;

//setting the current mission in global, separate from save data
public class InventorySetCurrent : MonoBehaviour {

	public InventoryController setAsCurrentInventory;

	/// <summary>
	/// Only sets Global.currentInventory; nothing is written to PlayerPrefs.
	/// </summary>
	public void Trigger() {
		//set current inventory
		Global.currentInventory = setAsCurrentInventory;
	}
}
