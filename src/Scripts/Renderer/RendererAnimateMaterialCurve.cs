/*
 * Drives a material float from an AnimationCurve. currentPhase grows by deltaTime times
 * timeMultiply each fixed step until it reaches curveLength. Because the phase starts at 9999,
 * nothing plays until Start (with onStart), OnEnable (with onEnable) or Trigger resets it to 0. At
 * the end it loops, or hides the renderer and stops if disableRendererOnEnd is set; otherwise it
 * holds the last value.
 */
using UnityEngine;

public class RendererAnimateMaterialCurve : MonoBehaviour {
	
	private float currentPhase = 9999.0f;
	public bool onEnable = true;
	public string valueName;
	public float timeMultiply = 1.0f;
	public float curveLength;
	public AnimationCurve curve;
	public bool onStart;
	public bool disableRendererOnEnd;
	public bool loop;
	private bool active = false;
	
	private void Start() {
		active = true;
		if(disableRendererOnEnd) {
			renderer.enabled = true;
		}
		if(onStart == true) {
			currentPhase = 0;
		}
	}
	
	
	private void OnEnable() {
		active = true;
		if(disableRendererOnEnd) {
			renderer.enabled = true;
		}
		if(onEnable == true) {
			currentPhase = 0;
		}
	}
	
	public void Trigger() {
		active = true;
		if(disableRendererOnEnd) {
			renderer.enabled = true;
		}
		currentPhase = 0;
	}
	
	private void FixedUpdate() {
		if(active) {
			if(currentPhase < curveLength) {
				// With timeMultiply 2 and a 0.02 step, the phase rises 0.04 per step, so a curve
				// of length 1 takes 25 steps.
				currentPhase += Time.deltaTime * timeMultiply;
				renderer.material.SetFloat(valueName, curve.Evaluate(currentPhase));
			} else {
				if(loop) {
					currentPhase = 0;
				} else {
					if(disableRendererOnEnd) {
						active = false;
						renderer.enabled = false;
					}
				}
			}
		}
	}
}
