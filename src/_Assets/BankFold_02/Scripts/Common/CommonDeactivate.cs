/*
 * Deactivates a list of game objects on enable when onStart is set, or on Trigger, either
 * immediately or after delay seconds. In physics mode each object is first made non-kinematic and
 * pushed and spun with random whole-number force and torque. Its RendererAnimateMaterial Trigger
 * coroutine is started if it has one, and all objects are deactivated five seconds later.
 */
using UnityEngine;
using System.Collections;

public class CommonDeactivate : MonoBehaviour {
	
	public bool onStart = false;

	public GameObject[] deactivate;
	
	public bool physicsDeactivate = false;

	
	public float delay	= 0f;
	
	private void OnEnable() {
		if (onStart) {
			if (delay == 0f)
				DeactivateAll();
			else
				StartCoroutine(Deactivate());
		}
	}
	
	public void Trigger() {
		if (delay == 0f)
			DeactivateAll();
		else
			StartCoroutine(Deactivate());
	}
	
	IEnumerator Deactivate() {
		
		yield return new WaitForSeconds(delay);
		
		DeactivateAll();
	}
	
	void DeactivateAll() {
		if (!physicsDeactivate) {
			foreach (GameObject deactivateObject in deactivate) {
				if (deactivateObject)
					deactivateObject.SetActive(false);
			}
		} else {
			StartCoroutine(PhysicsDeactivate());
		}
		
	}
	
	IEnumerator PhysicsDeactivate() {
		
		foreach (GameObject deactivateObject in deactivate) {
			if (!deactivateObject)
				continue;
			// Each non-null entry needs a Rigidbody here. Integer Random.Range excludes the
			// maximum, so force x falls in -2000..1999 and y in -2000..-1001, always downward.
			deactivateObject.rigidbody.isKinematic= false;
			deactivateObject.rigidbody.AddForce(new Vector3(Random.Range(-2000, 2000), Random.Range(-2000, -1000), -1000.0f));
			deactivateObject.rigidbody.AddTorque(new Vector3(0.0f, Random.Range(-100, 100), Random.Range(-100, 100)));
			
			RendererAnimateMaterial materialAnimator = deactivateObject.GetComponent<RendererAnimateMaterial>();
			
			if (materialAnimator) 
				materialAnimator.StartCoroutine("Trigger");

		}
		
		yield return new WaitForSeconds(5.0f);
		
		foreach (GameObject deactivateObject in deactivate) {
			if (deactivateObject)
				deactivateObject.SetActive(false);
		}
		
	}
	
	
}
