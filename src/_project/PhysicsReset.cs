/*
 * Records the local position and rotation in Awake; on every enable it zeroes the rigidbody's
 * velocity and restores that pose.
 */
using UnityEngine;

public class PhysicsReset : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private Vector3 startPosition;
	private Vector3 startAngle;
	
	void Awake() {
		startPosition = transform.localPosition;
		startAngle = transform.localEulerAngles;
	}
	
	void OnEnable () {
		transform.rigidbody.velocity = Vector3.zero;
		transform.localPosition = startPosition;
		transform.localEulerAngles = startAngle;
	}
}
