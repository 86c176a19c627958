/*
 * Lerps a named material float from valueStart to valueEnd over transitionTime, counted in fixed
 * steps. It works on its own renderer or on selectiveMaterial. A run starts on enable when
 * startEnabled is set, or from Trigger or Reverse. Reverse swaps the two values, so repeated calls
 * go back and forth.
 */
using UnityEngine;

public class RendererAnimateMaterial : MonoBehaviour {

	public string valueName;
	public bool startEnabled = true;
	public float valueStart;
	public float valueEnd;
	public float transitionTime;
	public Renderer selectiveMaterial;
	
	private bool activated = false;
	private float currentPhase;
	
	private void OnEnable() {
		if(startEnabled == true) {
			currentPhase = 0;
			activated = true;
		}
	}
	
	private void Trigger() {
		currentPhase = 0;
		activated = true;
	}
	
	private void Reverse() {
		float tmp = valueStart;
		valueStart = valueEnd; 
		valueEnd = tmp;
		currentPhase = 0;
		activated = true;
	}
	
	private void FixedUpdate() {
		// The phase can pass transitionTime by one step. Mathf.Lerp clamps the ratio, so the last
		// value written is valueEnd.
		if(activated && currentPhase <= transitionTime) {
			currentPhase += Time.deltaTime;
			if(selectiveMaterial == null) {
				renderer.material.SetFloat(valueName, Mathf.Lerp(valueStart,valueEnd,currentPhase/transitionTime));
			} else {
				selectiveMaterial.material.SetFloat(valueName, Mathf.Lerp(valueStart,valueEnd,currentPhase/transitionTime));
			}
		}
	}
}
