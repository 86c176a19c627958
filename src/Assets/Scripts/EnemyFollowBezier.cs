/*
 * Moves an object along a Bezier spline by normalized progress over duration seconds, driven
 * either by Update after enabling (with activateOnStart) or by the Trigger coroutine.
 * ProcessSpline advances progress, fires trigger points, then places and optionally orients the
 * object, returning false once progress passes 1. OnEnable and Trigger both reset progress and the
 * triggered flags, so a reused object replays the path. Stop halts only the Update path.
 */
using UnityEngine;
using System.Collections;

public class EnemyFollowBezier : MonoBehaviour {
	
	public BezierSpline spline;
	public float duration;
	public bool debugProgress;
	public bool lookForward;
	
	public float startDelay;
	
	float progress;
	
	bool allow;
	float enableTime;
	
	public bool activateOnStart = true;
	
	[System.Serializable]
	public class TriggerPoint {
		public float progressToTrigger;
		public MonoBehaviour[] triggerScripts;
		public string triggerScriptsMethod = "Trigger";
		public bool triggered;
	}
	
	public TriggerPoint[] triggerPoints;
	
	bool ProcessSpline () {
		// Example: duration 4 at 50 frames per second adds 0.005 per frame, reaching the end after
		// about 200 frames.
		progress += Time.deltaTime / duration;
		if (debugProgress) {
			Debug.Log ("Progress on spline curve for " + transform.name + " at " + progress);
		}
		
		// Points are checked before the clamp below, so a point set at exactly 1 still fires on
		// the step where progress overshoots.
		CheckTriggerPoints();
		
		// Past the end, progress is clamped and the object is not moved again, so it stays where
		// the previous step left it.
		if (progress > 1f) {
			progress = 1f;
			return false;
		}
		
		Vector3 position = spline.GetPoint(progress);
		transform.position = position;
		if (lookForward) {
			transform.LookAt(position + spline.GetDirection(progress));
		}
		return true;
	}

	void Update () {
		// Movement holds while timeScale is 0.1 or lower.
		if (Time.timeScale > 0.1f) {
			if (allow) {
				
				if (activateOnStart) {
					// The Update path waits until startDelay seconds have passed since OnEnable.
					if (Time.time - startDelay > enableTime) {
						ProcessSpline();
					}
				}

			}
		}
	}
	
	/// <summary>
	/// If activateOnStart is set and this coroutine also runs, both advance the same progress each
	/// frame.
	/// </summary>
	public IEnumerator Trigger () {
		
		for (int i = 0; i < triggerPoints.Length; i++) {
			triggerPoints[i].triggered = false;
		}
		
		transform.position = spline.GetPoint(0f);
		progress = 0f;
		
		if (startDelay != 0) {
			yield return new WaitForSeconds(startDelay);
		}
		
		while (true) {
			if (!ProcessSpline()) {
				yield break;
			}
			yield return null;
		}
	}
	
	void OnEnable () {
		enableTime = Time.time;
		allow = true;
		
		if (activateOnStart) {
			transform.position = spline.GetPoint(0f);
		}

		for (int i = 0; i < triggerPoints.Length; i++) {
			triggerPoints[i].triggered = false;
		}
		progress = 0f;
	}
	
	void CheckTriggerPoints () {
		for (int i = 0; i < triggerPoints.Length; i++) {
			if (!triggerPoints[i].triggered) {
				// Strictly greater, so a point at 0 fires on the first step where progress rises
				// above 0.
				if (progress > triggerPoints[i].progressToTrigger) {
					triggerPoints[i].triggered = true;
					for (int j = 0; j < triggerPoints[i].triggerScripts.Length; j++) {
						if (triggerPoints[i].triggerScripts[j] != null) {
							// Starts the named coroutine on each non-null script; the point then
							// stays fired until OnEnable or Trigger clears it.
							triggerPoints[i].triggerScripts[j].StartCoroutine(triggerPoints[i].triggerScriptsMethod);
						}
					}
				}
			}
		}
	}
	
	public void Stop () {
		allow = false;
	}
}
