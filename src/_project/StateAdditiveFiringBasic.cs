/*
 * A firing state. It marks the controller as firing and starts an EnemyFire's Fire coroutine or
 * activates a WeaponController. It waits while the target exists and is active, then stops the
 * weapon and fire sounds. Last, it either reports the target lost or pauses 0.25 to 1 second, then
 * clears firingActive.
 */
using UnityEngine;
using System.Collections;

public class StateAdditiveFiringBasic : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavigationAgentController controller;
	
	// INSPECTOR VARIABLES
	public MonoBehaviour attachedShooter;


	void Awake() {
		controller = GetComponent<NavigationAgentController>();
	}
	
	IEnumerator UseState () {

		controller.firingActive = true;		

		// The int overload excludes its maximum, so this gives 1, 2 or 3 seconds.
		float waitTime = Random.Range(1, 4);

		if (attachedShooter.GetType() == typeof(EnemyFire)) {
			attachedShooter.StartCoroutine("Fire");
		}
		else if (attachedShooter.GetType() == typeof(WeaponController)) {
			attachedShooter.GetComponent<WeaponController>().SetWeaponActivated(true);	
		}

		while (waitTime > 0.0f && controller.targetAgent && controller.targetAgent.gameObject.activeSelf) {
			waitTime -= Time.deltaTime;
			yield return null;
		}
			
		if (attachedShooter.GetType() == typeof(WeaponController)) {
			attachedShooter.GetComponent<WeaponController>().SetWeaponActivated(false);	
		}
		foreach (AudioController source in controller.audioFire) {
			source.Stop();
		}	

		if (!controller.targetAgent || !controller.targetAgent.gameObject.activeSelf) {
			controller.TargetLost();
		}
		else yield return new WaitForSeconds(Random.Range(0.25f, 1.0f));
		
		controller.firingActive = false;
	}
}
