/*
 * Shows its renderer only while the user state reports pending unlocks; HideIt hides it
 * regardless.
 */
using UnityEngine;

public class InventoryCheckPendingUnlocks : MonoBehaviour {
	public MeshRenderer visualRenderer;

	public void RunCheck() {
		if(GameUserState.Instance().PendingUnlocks.Count > 0) visualRenderer.enabled = true;
		else visualRenderer.enabled = false;
	}

	public void HideIt() {
		visualRenderer.enabled = false;
	}
}
