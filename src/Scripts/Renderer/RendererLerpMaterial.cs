/*
 * Trigger is a coroutine that waits one frame and an optional startDelay. It then lerps a float on
 * material materialIndex of every renderer from startValue to targetValue. Each call raises
 * currentId, so an older run leaves its loop. Stop makes a running loop end without writing
 * targetValue. OnEnable starts Trigger by name when startTriggered is set.
 */
using UnityEngine;
using System.Collections;

public class RendererLerpMaterial : MonoBehaviour {

	public string valueName;
	public float startValue;
	public float targetValue = 1.0f;
	public float transitionTime = 4.0f;
	public Renderer[] renderers;
	public int materialIndex;
	public float startDelay;
	private int currentId;
	public bool startTriggered;
	private bool stopCalled=false;

	public IEnumerator Trigger() {
		currentId++;
		int myId = currentId;
		stopCalled = false;

		float t = 0.0f;
		yield return null;
		if(startDelay != 0) {
			yield return new WaitForSeconds(startDelay);
		}

		// A run replaced by a newer Trigger leaves here and, unless stopped, writes targetValue
		// once before the newer run writes again.
		while(t< transitionTime && currentId == myId && stopCalled == false) {
			float result = Mathf.Lerp(startValue, targetValue, t/transitionTime);
			foreach(Renderer r in renderers) {
				r.materials[materialIndex].SetFloat(valueName,result);
			}
			t += Time.deltaTime;
			yield return null;
		}

		if(stopCalled == false) {
			foreach(Renderer r in renderers) {
				r.materials[materialIndex].SetFloat(valueName,targetValue);
			}
		}
		// The stop flag is cleared when any run finishes.
		stopCalled=false;
	}

	private void OnEnable() {
		if(startTriggered) {
				StartCoroutine("Trigger");
		}
	}

	public void Stop() {
		stopCalled = true;
	}
}
