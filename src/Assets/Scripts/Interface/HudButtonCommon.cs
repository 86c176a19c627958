/*
 * Ties a list button to an inventory item, can draw the item's icon, name and price ("FREE" at
 * zero), and shows a selection marker.
 */
using UnityEngine;

public class HudButtonCommon : MonoBehaviour {

	public InventoryController controller;
	public Renderer rendIcon;
	public TextMesh textName;
	public TextMesh textValue;
	public GameObject selectionDisplay;

	public void SetInventoryController (InventoryController cont, bool setDisplay) {
		controller = cont;
		//Set Visuals
		if(setDisplay) {
			if(rendIcon) rendIcon.material.SetTexture("_MainTex",controller.icon);
			if(textName) textName.text=controller.itemName;
			if(textValue) {
				if(controller.itemValue==0) textValue.text="FREE";
				else textValue.text=controller.itemValue.ToString();
			}
		}
	}

	public void SetSelectionDisplay (bool setTo, bool disableOthers) {
		HudButtonCommon[] all = FindObjectsOfType(typeof(HudButtonCommon)) as HudButtonCommon[]; 
		if(setTo && disableOthers) {
			// Others are cleared with disableOthers false so they do not start searches of their
			// own; FindObjectsOfType returns only active objects.
			foreach(HudButtonCommon cont in all) if(cont!=this) cont.SetSelectionDisplay(false,false);
		}
		selectionDisplay.SetActive(setTo);
	}

	/// <summary>
	/// Parameterless form that selects this button and clears all others.
	/// </summary>
	public void ActivateSelectionDisplay () {
		SetSelectionDisplay(true,true);
	}
}
