/*
 * White flash registered as Global.whiteFlash; it fades its material's "_FadeBlend" up and back
 * down, then hides the renderer.
 */
using UnityEngine;
using System.Collections;

public class HudWhiteFlash : MonoBehaviour {

	/// <summary>
	/// Shared by all Trigger runs; MoveTowards lands exactly on 0 and 1, so the != loops end.
	/// </summary>
	float fadePhase;

	void Awake () {
		Global.whiteFlash=this;
	}

	public IEnumerator Trigger () {
		yield return null;
		transform.renderer.enabled=true;
		while(fadePhase!=1) {
			// At 4 units a second, each half of the flash lasts 0.25 seconds.
			fadePhase = Mathf.MoveTowards(fadePhase,1,4f*Time.deltaTime);
			transform.renderer.material.SetFloat("_FadeBlend",fadePhase);
			yield return null;
		}
		while(fadePhase!=0) {
			fadePhase = Mathf.MoveTowards(fadePhase,0,4f*Time.deltaTime);
			transform.renderer.material.SetFloat("_FadeBlend",fadePhase);
			yield return null;
		}
		transform.renderer.enabled=false;
	}

	public IEnumerator TimedFlash (float flashTime) {
		float t=0;
		transform.renderer.enabled=true;
		while(t<1) {
			transform.renderer.material.SetFloat("_FadeBlend",Mathf.Lerp(0,1,t));
			// Each half lasts flashTime/2 seconds, so a 1 second flash rises for 0.5 and falls for
			// 0.5.
			t+= Time.deltaTime/(flashTime/2);
			yield return null;
		}
		t=0;
		while(t<1) {
			transform.renderer.material.SetFloat("_FadeBlend",Mathf.Lerp(1,0,t));
			t+= Time.deltaTime/(flashTime/2);
			yield return null;
		}
		transform.renderer.enabled=false;
	}
}
