/*
 * Trigger runs the method on each triggerScripts entry only when all otherComponents objects are
 * inactive. With an empty list it fires at once, and it can fire again on later calls.
 */
using UnityEngine;

public class LevelTriggerMultiDeathComponent : MonoBehaviour {

	public GameObject[] otherComponents;
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptsMethod = "Trigger";

	void OnDrawGizmos () {
		foreach(GameObject go in otherComponents) {
			Gizmos.DrawLine(transform.position, go.transform.position);
		}
	}

	public void Trigger() {
		bool anyAlive = false;

		foreach(GameObject go in otherComponents) {
			if(go.activeSelf ) {
				anyAlive = true;
				break;
			}
		}

		if(!anyAlive) {
			foreach(MonoBehaviour g in triggerScripts) {
				g.StartCoroutine(triggerScriptsMethod);
			}
		}
	}
}
