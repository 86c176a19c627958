/*
 * Trigger switches off the collider of this object's rigidbody.
 */
using UnityEngine;

public class PhysicsDisableCollision : MonoBehaviour {

	public void Trigger () {
		rigidbody.collider.enabled = false;
	}
}
