/*
 * Records its position at Awake and, on UseState, makes that the navigation goal.
 */
using UnityEngine;

public class StateIdleFindOrigin : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavigationAgentController controller;
	private Vector3 origin;

	void Awake() {
		controller = GetComponent<NavigationAgentController>();
		origin = transform.position;
	}
							
	void UseState () {
		controller.navGoal = origin;
	}
}
