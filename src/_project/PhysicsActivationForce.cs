/*
 * Each time the object is enabled, pushes its own rigidbody with an explosion force centred on
 * explosionOrigin, reaching out to explosionRadius.
 */
using UnityEngine;

public class PhysicsActivationForce : MonoBehaviour {

	// INSPECTOR VARIABLES
	public Transform explosionOrigin;
	public float explosionForce = 1500.0f;
	public float explosionRadius = 32.0f;
	
	void OnEnable() {
		ApplyForce();
	}
	
	public void ApplyForce() {
		transform.rigidbody.AddExplosionForce(explosionForce, explosionOrigin.position, explosionRadius);
	}
}
