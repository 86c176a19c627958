/*
 * Each UseState aims the navigation goal at the target's current position, or reports the target
 * lost when there is none.
 */
using UnityEngine;

public class StateTargetRush : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavigationAgentController controller;

	void Awake() {
		controller = GetComponent<NavigationAgentController>();
	}

	void UseState () {
		if (!controller.targetAgent) {
			controller.TargetLost();
			return;
		}
		controller.navGoal = controller.targetAgent.transform.position;
	}
}
