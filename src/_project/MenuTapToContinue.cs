/*
 * Waits one second, then accepts a Space press or the end of the first touch as a tap, pulsing the
 * optional text's alpha meanwhile. A tap disables further taps, hides the text and starts a
 * coroutine named "Trigger" on each script in triggerOnTap.
 */
using UnityEngine;
using System.Collections;

public class MenuTapToContinue : MonoBehaviour {

	// INSPECTOR VARIABLES
	public MonoBehaviour[] triggerOnTap;
	public TextMesh textMesh;

	private bool allowTap;
	private float fadeTarget;
	
	void Start() {
		StartCoroutine(Activate());
	}
	
	IEnumerator Activate() {
		yield return new WaitForSeconds(1.0f);
		allowTap = true;
		
		if (textMesh) {
			while (true) {
				// Flips the fade target once a second; Update eases the alpha toward it.
				if (fadeTarget == 0.0f) {
					fadeTarget = 1.0f;
				}
				else {
					fadeTarget = 0.0f;
				}
					
				yield return new WaitForSeconds(1.0f);
			}
		}
	}
	
	void TriggerScripts() {
		foreach (MonoBehaviour script in triggerOnTap) {					
			script.StartCoroutine("Trigger");
		}
	}
	
	void Update() {
		
		bool tapped = false;
		
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				tapped = true;
			}
			else {
				if (tapped) tapped = false;
			}
		}
		else {
			if (tapped) tapped = false;
		}
		
		if (allowTap) {
			if (textMesh) {
				// Lerp by Time.deltaTime closes that fraction of the remaining gap each frame,
				// about 1.7% at 60 fps, so one second covers roughly two thirds of the way.
				textMesh.color = new Color(textMesh.color.r,textMesh.color.g,textMesh.color.b,Mathf.Lerp(textMesh.color.a, fadeTarget, Time.deltaTime));
			}
			
			if (Input.GetKeyDown(KeyCode.Space) || tapped) {
				allowTap = false;
				
				if (textMesh) {
					textMesh.color = new Color (0.0f, 0.0f, 0.0f, 0.0f);
				}
				
				TriggerScripts();
			}
		}
	}
	
	/// <summary>
	/// Blocks taps without triggering the scripts.
	/// </summary>
	public void Stop() {
		allowTap = false;
	}
}
