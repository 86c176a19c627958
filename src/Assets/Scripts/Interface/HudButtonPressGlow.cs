/*
 * Sets a material float to setTo on Trigger and eases it back to its starting value each physics
 * step. In toggle mode it settles toward 2 instead and stays lit until another button's Trigger
 * calls Reset, which drops it to 1 at once.
 */
using UnityEngine;

public class HudButtonPressGlow : MonoBehaviour {

	public Renderer materialRenderer;

	public string modifyValue="_Multiply";
	public int setTo=5;
	public float speed=5f;
	
	public bool toggleButtonGlow;
	public HudButtonPressGlow[] resetOnToggle;
	bool toggled;
	
	float startValue;

	void Awake () {
		startValue=materialRenderer.material.GetFloat(modifyValue);
	}

	public void Trigger () {
		materialRenderer.material.SetFloat(modifyValue,setTo);
		if(toggleButtonGlow) {
			toggled=true;
			foreach(HudButtonPressGlow go in resetOnToggle) go.Reset();
		}
	}

	void FixedUpdate () {
		float currentValue = materialRenderer.material.GetFloat(modifyValue);
		if(!toggled) {
			// Only values above the start are eased; at speed 5 and a 0.02 second step about a
			// tenth of the gap closes per step, so 5 toward 1 becomes 4.6.
			if(currentValue>startValue) materialRenderer.material.SetFloat(modifyValue, Mathf.Lerp(currentValue,startValue,speed*Time.deltaTime));
		}
		else if(toggled) {
			if(currentValue>startValue) materialRenderer.material.SetFloat(modifyValue, Mathf.Lerp(currentValue,2,speed*Time.deltaTime));
		}
	}

	public void Reset () {
		if(toggled) {
			toggled=false;
			materialRenderer.material.SetFloat(modifyValue,1f);
		}
	}
}
