/*
 * Behaviour for the NoTarget state: each UseState call sets the sibling agent controller's navGoal
 * to the fixed target's position.
 */
using UnityEngine;

public class StateNoTargetGotoTarget : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavigationAgentController controller;
	
	// INSPECTOR VARIABLES
	public Transform target;

	void Awake() {
		controller = GetComponent<NavigationAgentController>();
	}
	
	void UseState () {								
		controller.navGoal = target.position;
	}
}
