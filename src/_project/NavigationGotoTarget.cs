/*
 * Each frame sends the target's position to the NavMeshAgent; with no target and targetIsPlayer
 * set, it adopts the player ship and steers toward it from the next frame.
 */
using UnityEngine;

public class NavigationGotoTarget : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavMeshAgent nav;

	// INSPECTOR VARIABLES
	public bool targetIsPlayer;
	public Transform target;
	
	void Awake () {
		nav = gameObject.GetComponent<NavMeshAgent>();
	}
	
	void Update () {
		if (target) {
			nav.SetDestination(target.position);
		}
		else if (targetIsPlayer && Global.playerShip) {
			target = Global.playerShip.transform;
		}
	}

}
