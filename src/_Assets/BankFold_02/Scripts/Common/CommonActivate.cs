/*
 * Turns on a list of game objects, either all at once after an optional delay or one by one with a
 * fixed wait between them. It starts on enable when onStart is set, or through Trigger. The
 * all-at-once path can flash them back off after 0.04 seconds.
 */
using UnityEngine;
using System.Collections;

public class CommonActivate : MonoBehaviour {
	
	public bool onStart = false;
	
	public GameObject[] activate;

	public bool flashActivate;
	
	public float startDelay	= 0f;
	
	public float staggerActivateTime = 0f;
	
	private void OnEnable() {
		if (onStart) {
			if (staggerActivateTime == 0f)
				StartCoroutine(Activate());
			else
				StartCoroutine(StaggerActivation());
		}
	}
	
	public void Trigger() {
		if (staggerActivateTime == 0f)
			StartCoroutine(Activate());
		else
			StartCoroutine(StaggerActivation());
	}
	
	IEnumerator Activate() {
		
		if (startDelay != 0)
			yield return new WaitForSeconds(startDelay);
		
		foreach (GameObject activateObject in activate)
			if (activateObject != null)
				activateObject.SetActive(true);
		
		if (flashActivate)
			StartCoroutine(Revert());
		
		yield return null;
	}
	
	IEnumerator Revert() {
		yield return new WaitForSeconds(0.04f);

		foreach (GameObject activateObject in activate)
			if (activateObject != null)
				activateObject.SetActive(false);
	}
	
	/// <summary>
	/// This path ignores startDelay and flashActivate, and it also waits once after the last
	/// object.
	/// </summary>
	IEnumerator StaggerActivation() {
		foreach (GameObject activateObject in activate) {
			if (activateObject != null)
				activateObject.SetActive(true);
			yield return new WaitForSeconds(staggerActivateTime);
		}
		yield return null;
	}
}
