/*
 * Starts triggerMethod on each LevelSpawnDetail once, either when the player ship's collider
 * enters this trigger or when Trigger is called directly. The editor lines to the targets show
 * only until then.
 */
using UnityEngine;

public class LevelTriggerSpawnDetail : MonoBehaviour {

	public LevelSpawnDetail[] triggerObjects;
	private bool triggered = false;

	public string triggerMethod = "Trigger";

	void OnTriggerEnter(Collider collider) {
		if(!triggered && collider.gameObject == Global.playerShip.gameObject) {
			Trigger ();
		}
	}

	public void Trigger() {
		triggered = true;

		foreach(LevelSpawnDetail lsd in triggerObjects) {
			lsd.StartCoroutine(triggerMethod);
		}
	}

	void OnDrawGizmos () {
		if(!triggered) {
			foreach(LevelSpawnDetail lsd in triggerObjects) {
				if(lsd) {
					Gizmos.DrawLine (transform.position, lsd.transform.position);
				}
			}
		}
	}
}
