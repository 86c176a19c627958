/*
 * Grows a transform to growMultiply times its starting scale on Trigger and eases it back on
 * Reset. Every listed sibling is reset first, so only the last one pressed stays large.
 */
using UnityEngine;

public class HudButtonPressGrow : MonoBehaviour {

	public HudButtonPressGrow[] resetOnToggle;

	public float growMultiply=1.5f;
	public float growSpeed = 5f;

	Vector3 target;
	Vector3 startScale;

	bool scaleUp;

	void Start () {
		startScale = transform.localScale;
		// Scale is captured in Start, so any scale applied before Start becomes the rest size.
		target = new Vector3(startScale.x*growMultiply,startScale.y*growMultiply,startScale.z*growMultiply);
	}

	public void Trigger () {
		foreach(HudButtonPressGrow grow in resetOnToggle) {
			if(grow) grow.Reset();
		}
		scaleUp=true;
	}

	public void Reset () {
		scaleUp=false;
	}

	/// <summary>
	/// Each frame closes growSpeed·deltaTime of the gap, so the scale nears its target without a
	/// fixed end time.
	/// </summary>
	void Update () {
		if(scaleUp) transform.localScale = new Vector3(
			Mathf.Lerp(transform.localScale.x,target.x,growSpeed*Time.deltaTime),
			Mathf.Lerp(transform.localScale.y,target.y,growSpeed*Time.deltaTime),
			Mathf.Lerp(transform.localScale.z,target.z,growSpeed*Time.deltaTime));
		else transform.localScale = new Vector3(
			Mathf.Lerp(transform.localScale.x,startScale.x,growSpeed*Time.deltaTime),
			Mathf.Lerp(transform.localScale.y,startScale.y,growSpeed*Time.deltaTime),
			Mathf.Lerp(transform.localScale.z,startScale.z,growSpeed*Time.deltaTime));
	}
}
