/*
 * Animated text row. SetData clears the text, plays "update" and fills in the new text 0.15
 * seconds later. Hide and Reveal play a sound and an animation and switch the text object off or
 * on around timed waits.
 */
using UnityEngine;
using System.Collections;

public class MenuRowInfo : MonoBehaviour {

	// INSPECTOR VARIABLES
	public TextMesh face;
	public Animation animationMesh;
	public AudioController audioAppear;
	public AudioController audioDisappear;
	public bool startDisabled = false;
	
	public void SetData (string data) {
		face.text = string.Empty;
		animationMesh.Play("update");
		// A coroutine cannot start on an inactive object, so in that case the text stays empty
		// until set again.
		if (gameObject.activeSelf)
			StartCoroutine(SetDataTimed(data, 0.15f));
	}
	
	IEnumerator SetDataTimed (string data, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		face.text = data;
	}
	
	void Start() {
		if (startDisabled) {
			face.gameObject.SetActive(false);
			animationMesh.Play("deactivate");
		}
	}
	
	public IEnumerator Hide () {
		if (audioDisappear) audioDisappear.Play();
		face.gameObject.SetActive(false);
		animationMesh.Play("deactivate");
		// The row object is deactivated only after the half-second "deactivate" animation.
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}
	
	public IEnumerator Reveal () {
		if (audioAppear) audioAppear.Play();
		animationMesh.Play("activate");
		yield return new WaitForSeconds(0.2f);
		face.gameObject.SetActive(true);
	}
}
