/*
 * Shows pending unlocks one at a time. After a short delay it commits GameUserState's pending
 * unlocks, queues their InventoryController for display and clears the pending list. Each item
 * fills in the icon, title and "UNLOCKED!", shakes the object tagged "Special2" if it has a
 * shaker, and waits for a fresh touch or KeypadEnter. Between items it starts "Trigger" on every
 * punch command; after the last item it hides the glow and starts "Trigger" on destroyCommand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuUnlockPrompts : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private CommonObjectShakeActivator shaker;
	
	// INSPECTOR VARIABLES
	public Renderer icon;
	public TextMesh title;
	public TextMesh subText;
	
	public MonoBehaviour[] punchCommands;
	public MonoBehaviour destroyCommand;

	public List<InventoryController> itemsToDisplay;

	public bool debugMode;
	public GameObject backgroundGlow;
	
	void Awake () {
		GameObject prop = GameObject.FindGameObjectWithTag("Special2");
		if (prop != null) {
			shaker = prop.GetComponent<CommonObjectShakeActivator>();
		}
	}

	void Start () {
		StartCoroutine(DelayUnlocking());
	}

	IEnumerator DelayUnlocking () {
		yield return new WaitForSeconds(0.1f);

		GameUserState state = GameUserState.Instance();
		for(int i = 0; i < state.PendingUnlocks.Count; ++i) {
			state.AddUnlockGeneric(state.PendingUnlocks[i]);

			itemsToDisplay.Add(state.PendingUnlocks[i].GetComponent<InventoryController>());
		}

		state.ClearPendingUnlocks();

		StartCoroutine(DisplayUnlocks());
	}

	IEnumerator DisplayUnlocks () {
		foreach (InventoryController ic in itemsToDisplay) {

			ConfigureContent(ic);

			
			if(shaker != null) {
				shaker.ManualShake(2.0f);
			}
			
			yield return new WaitForSeconds(0.05f);
			
			// Waits for any touch still held from the previous item to lift, so one long press
			// cannot skip several items.
			while (Input.touchCount > 0) {
				yield return null;
			}
			
			while (true) {
				if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.touchCount > 0) {
					break;
				}
				
				yield return null;
			}

			// The punch commands run between items only, not after the last one.
			if(itemsToDisplay[itemsToDisplay.Count - 1] != ic) {
				foreach (MonoBehaviour script in punchCommands) {					
					script.StartCoroutine("Trigger");
				}
			}

			yield return null;
		}

		// With an empty list the loop is skipped and the prompt goes straight to hiding the glow
		// and destroying itself.
		itemsToDisplay.Clear ();

		backgroundGlow.SetActive(false);
		
		destroyCommand.StartCoroutine("Trigger");
	}

	void ConfigureContent(InventoryController ic) {
		icon.material.SetTexture("_MainTex", ic.icon);
		title.text = ic.itemName;
		subText.text = "UNLOCKED!";
	}

}
