/*
 * Touch button that, when active and off cooldown, starts a named coroutine on each target script,
 * either at once or after a one-second hold shown through a cutoff material.
 */
using UnityEngine;
using System.Collections;

public class HudButton : MonoBehaviour {

	public MonoBehaviour[] triggerOnTouch;
	public string triggerOnTouchMethod="Trigger";
	
	public KeyCode debugKeyCode;
	
	public bool buttonActive=true;
	public bool startTouched;
	
	public bool holdToActivate=false;
	public Renderer holdToActivateDisplay;
	
	public float timeCooldown=0f;
	/// <summary>
	/// Seconds left before Touched accepts again; FixedUpdate counts it down, and touches are
	/// accepted once it is below 0.1.
	/// </summary>
	float cooldown;

	[HideInInspector]
	public bool toggledOn;
	bool holdActive;
	
	IEnumerator DetectHold () {
		yield return null;
		
		// holdActive stops a second touch from starting a parallel hold. Releasing before one
		// second cancels, and the fill resets either way.
		if(!holdActive) {
			holdActive=true;
			float t = 0f;
			while(Input.touchCount>0 || Input.GetMouseButton(0)) {
				Debug.Log("starting hold");
				// Lerp clamps t at 1, so the fill reaches 1.23 at one second.
				holdToActivateDisplay.material.SetFloat("_Cutoff",Mathf.Lerp(0f,1.23f,t));
				t+=Time.deltaTime;
				if(t>1f) {
					TouchedComplete();
					break;
				}
				yield return null;
			}
			holdToActivateDisplay.material.SetFloat("_Cutoff",0f);
			holdActive=false;
		}
	}
	
	public void Touched () {
		if(buttonActive && timeCooldown==0f || buttonActive && cooldown<0.1f) {
			if(holdToActivate) StartCoroutine(DetectHold());
			else TouchedComplete();
		}
	}
	
	void TouchedComplete() {
		foreach(MonoBehaviour trigger in triggerOnTouch) trigger.StartCoroutine(triggerOnTouchMethod);
		if(timeCooldown!=0) cooldown=timeCooldown;
	}
	
	void Start () {
		if(startTouched) Touched();
	}
	
	void FixedUpdate () {
		if(timeCooldown!=0 && cooldown>0) cooldown-=Time.deltaTime;
	}
}
