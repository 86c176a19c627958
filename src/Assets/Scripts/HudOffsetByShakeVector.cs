/*
 * Moves a HUD element with Global.shakeVector. After 2 s it records its local position as the rest
 * point. Each physics step then puts it at the rest point plus the shake x and y times
 * shakeMultiplier, with either axis optionally flipped.
 */
using UnityEngine;
using System.Collections;

public class HudOffsetByShakeVector : MonoBehaviour {

	public float shakeMultiplier = 0.015f;
	private Vector3 startPos;
	public bool reverseX;
	public bool reverseY;
	
	private bool set;
	
	private Vector3 multiplier;
	
	void Start() {
		StartCoroutine(DelaySetStartPos());
		multiplier = new Vector3(1f, 1f, 1f);
		if (reverseX)
			multiplier = new Vector3 (-multiplier.x, multiplier.y, multiplier.z);
		if (reverseY)
			multiplier = new Vector3(multiplier.x, -multiplier.y, multiplier.z);
	}
	
	private IEnumerator DelaySetStartPos() {
		yield return new WaitForSeconds(2f);
		startPos = transform.localPosition;
		set = true;
	}
	
	/// <summary>
	/// For example, a shake of (2, −1) with the default 0.015 gives an offset of (0.03, −0.015).
	/// Nothing moves until set is true.
	/// </summary>
	void FixedUpdate() {
		Vector3 newPos = new Vector3(Global.shakeVector.x * multiplier.x, (Global.shakeVector.y * multiplier.y), 0f);
		if (set) {
			transform.localPosition = startPos + (newPos * shakeMultiplier);
		}
	}
}
