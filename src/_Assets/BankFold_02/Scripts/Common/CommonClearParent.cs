/*
 * Detaches objectToClear from its parent on enable or on Trigger, optionally remembering that
 * parent so Revert can reattach it at zero local position and rotation. After detaching, while
 * trackParentPosition is set, it copies parentor's position every physics step.
 */
using UnityEngine;

public class CommonClearParent : MonoBehaviour {
	
	public Transform objectToClear;
	
	public Transform parentor;
	
	public bool setParentorToParent = false;
	
	public bool triggerOnly;
	
	private bool deparented = false;
	
	public bool trackParentPosition = false;
	
	private void Deparent() {
		if (setParentorToParent && objectToClear.parent) {
			parentor = objectToClear.parent;
		}
		objectToClear.parent = null;
		deparented = true;
	}
	
	private void Trigger () {
		
		Deparent();
	}
	
	private void OnEnable() {
		if (!triggerOnly)
			Deparent();
	}
	
	private void Revert() {
		if (parentor) {
			objectToClear.parent = parentor;
			objectToClear.localPosition = Vector3.zero;
			objectToClear.localEulerAngles = Vector3.zero;
		}
	}
	
	private void FixedUpdate() {
		if (trackParentPosition && deparented)
			objectToClear.position = parentor.position;
	}
	
}
