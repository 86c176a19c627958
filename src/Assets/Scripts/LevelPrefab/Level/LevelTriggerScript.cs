/*
 * Starts a named coroutine on each listed script once the player zone comes within triggerOffset
 * of this object's z. It uses the same distance-scaled polling as LevelSpawnMulti.
 */
using UnityEngine;
using System.Collections;

public class LevelTriggerScript : MonoBehaviour {

	public MonoBehaviour[] scripts; // Which scripts do we trigger... lots of room for assumptions here
	private bool triggered = false;  // Has it been triggered?

	private Transform cachedTransform;
	private bool comboSet = false;
	public string method = "Trigger";

	public float triggerOffset = 300f;	

	void Awake() {
		cachedTransform = transform;
	}

	void OnDrawGizmos () {
		if(!triggered) {
			Gizmos.DrawIcon (transform.position, "gizmos_tex_levelTriggerEnabled.tif");
		} else {
			Gizmos.DrawIcon (transform.position, "gizmos_tex_levelTriggerDisabled.tif");
		}

		foreach(MonoBehaviour scr in scripts) {
			Gizmos.DrawLine(transform.position, scr.transform.position);
		}
	}


	void Start() {
		StartCoroutine("LoopCheck");
	}

	IEnumerator LoopCheck() {
		yield return null;
		yield return new WaitForSeconds(0.05f);
		while(!triggered) {
			if(Global.playerZone) {
				// For example, an object at z 2000 with the zone at 1500 and an offset of 300
				// gives 200, so the loop waits 1 s plus 0.1 s. Once the value goes negative it
				// fires, and triggered ends the loop. Between 0 and 100, on a boundary, or at 4000
				// and beyond, it rechecks every 0.1 s.
				float distance = cachedTransform.position.z  - (Global.playerZone.position.z + triggerOffset);

				if(distance < 0) {
					triggered = true;
					Trigger();

				} else if(distance > 100f && distance < 500f) {
					yield return new WaitForSeconds(1f);
				} else if(distance > 500f && distance < 1500f) {
					yield return new WaitForSeconds(2f);
				} else if(distance > 1500f && distance < 3000f) {
					yield return new WaitForSeconds(3f);
				} else if(distance > 3000f && distance < 4000f) {
					yield return new WaitForSeconds(4f);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void Trigger() {
		foreach(MonoBehaviour scr in scripts) {
			scr.StartCoroutine(method);
		}
	}
}
