/*
 * Drives position, Euler rotation and local scale from animation curves, timed from Startup.
 * Startup runs on enable when onStart is set, or on Trigger, and it snapshots the current values
 * and the start time. FixedUpdate then evaluates the curves each physics step until Stop. In
 * absolute mode the curve value is added to the snapshot; in additive mode it is added to the
 * current value every step, so it acts as a per-step rate.
 */
using UnityEngine;

public class CommonCurveTransform : MonoBehaviour {
	
	public bool usePosition;
	public bool useRotation;
	public bool useScale;
	
	public bool uniformPosition;
	public bool uniformRotation;
	public bool uniformScale;
	
	public bool additivePosition;
	public bool additiveRotation;
	public bool additiveScale;
	
	public bool useTranslate = false;
	
	public AnimationCurve posCurveX = new AnimationCurve();
	public AnimationCurve posCurveY = new AnimationCurve();
	public AnimationCurve posCurveZ = new AnimationCurve();

	public AnimationCurve rotCurveX = new AnimationCurve();
	public AnimationCurve rotCurveY = new AnimationCurve();
	public AnimationCurve rotCurveZ = new AnimationCurve();
	
	public AnimationCurve scaleCurveX = new AnimationCurve();
	public AnimationCurve scaleCurveY = new AnimationCurve();
	public AnimationCurve scaleCurveZ = new AnimationCurve();
	
	/// <summary>
	/// Per-channel multipliers: index 0 scales position, 1 rotation and 2 scale.
	/// </summary>
	public float[] multi = new float[3];
	
	public float timeMulitply = 1.0f;
	
	private float timeOffset;
	
	/// <summary>
	/// Snapshot of position, Euler angles and local scale, in that order.
	/// </summary>
	private Vector3[] origin = new Vector3[3];
	
	private Vector3 defaultScale;	

	public bool onStart = true;
	
	public bool looping;

	private bool curveEnabled;
	
	private void OnEnable() {
		if (onStart)
			Startup();
	}
	
	/// <summary>
	/// Unity also calls Reset in the editor when the component is reset; here it only restarts the
	/// curve clock and leaves origin unchanged.
	/// </summary>
	private void Reset() {
		timeOffset = Time.time;
	}
	
	private void Trigger () {
		Startup();
	}
	
	private void Startup() {
		
		// The first Startup records the scale, and later ones restore it before the snapshot, so
		// repeated triggers do not compound scale changes. A true zero scale counts as not yet
		// recorded.
		if (defaultScale == Vector3.zero)
			defaultScale = transform.localScale;
		else
			transform.localScale = defaultScale;
		
		curveEnabled = true;
		
		origin[0] = transform.position;
		origin[1] = transform.eulerAngles;
		origin[2] = transform.localScale;
		
		timeOffset = Time.time;
	}
	
	void FixedUpdate () {
		
		if (curveEnabled) {
			// With timeMulitply 2 the curves reach their time 1 after half a second; past the last
			// key each curve follows its own wrap mode.
			float timeSinceOffset = (Time.time - timeOffset) * timeMulitply;
			float combined = 0.0f;
	
			if (usePosition == true) {
				if (additivePosition == false) {
					// Uniform modes read only the X curve and apply it to all three axes; e.g.
					// curve value 2 with multi[0] 3 gives origin plus (6,6,6).
					if (uniformPosition == true) {
						combined = posCurveX.Evaluate(timeSinceOffset) * multi[0];
						transform.position = (origin[0] + new Vector3(combined, combined, combined));
					} else {
						transform.position = (origin[0] + new Vector3(posCurveX.Evaluate(timeSinceOffset) * multi[0], posCurveY.Evaluate(timeSinceOffset) * multi[0], posCurveZ.Evaluate(timeSinceOffset) * multi[0]));
					}
				} else {
					if (uniformPosition == true) {
						combined = posCurveX.Evaluate(timeSinceOffset) * multi[0];
						// Translate moves along the object's local axes, while += moves along
						// world axes; a constant curve value of 6 moves 6 units every physics
						// step.
						if (!useTranslate)
							transform.position += new Vector3(combined, combined, combined);
						else
							transform.Translate(new Vector3(combined, combined, combined));
					} else {
						if (!useTranslate)
							transform.position += new Vector3(posCurveX.Evaluate(timeSinceOffset) * multi[0], posCurveY.Evaluate(timeSinceOffset) * multi[0], posCurveZ.Evaluate(timeSinceOffset) * multi[0]);
						else
							transform.Translate(new Vector3(posCurveX.Evaluate(timeSinceOffset) * multi[0], posCurveY.Evaluate(timeSinceOffset) * multi[0], posCurveZ.Evaluate(timeSinceOffset) * multi[0]));
					}
				}
			}
			
			if (useRotation == true) {
				if (additiveRotation == false) {
					if (uniformRotation == true) {
						combined = rotCurveX.Evaluate(timeSinceOffset) * multi[1];
						transform.eulerAngles = (origin[1] + new Vector3(combined, combined, combined));
					} else {
						transform.eulerAngles = (origin[1] + new Vector3(rotCurveX.Evaluate(timeSinceOffset) * multi[1], rotCurveY.Evaluate(timeSinceOffset) * multi[1], rotCurveZ.Evaluate(timeSinceOffset) * multi[1]));
					}
				} else {
					if (uniformRotation == true) {
						combined = rotCurveX.Evaluate(timeSinceOffset) * multi[1];
						transform.eulerAngles += new Vector3(combined, combined, combined);
					} else {
						transform.eulerAngles += new Vector3(rotCurveX.Evaluate(timeSinceOffset) * multi[1], rotCurveY.Evaluate(timeSinceOffset) * multi[1], rotCurveZ.Evaluate(timeSinceOffset) * multi[1]);
					}
				}
			}
			
			if (useScale == true) {
				if (additiveScale == false) {
					if (uniformScale == true) {
						combined = scaleCurveX.Evaluate(timeSinceOffset) * multi[2];
						transform.localScale = (origin[2] + new Vector3(combined, combined, combined));
					} else {
						transform.localScale = (origin[2] + new Vector3(scaleCurveX.Evaluate(timeSinceOffset) * multi[2], scaleCurveY.Evaluate(timeSinceOffset) * multi[2], scaleCurveZ.Evaluate(timeSinceOffset) * multi[2]));
					}
				} else {
					if (uniformScale == true) {
						combined = scaleCurveX.Evaluate(timeSinceOffset) * multi[2];
						transform.localScale += new Vector3(combined, combined, combined);
					} else {
						transform.localScale += new Vector3(scaleCurveX.Evaluate(timeSinceOffset) * multi[2], scaleCurveY.Evaluate(timeSinceOffset) * multi[2], scaleCurveZ.Evaluate(timeSinceOffset) * multi[2]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Freezes the transform where it is; nothing is restored.
	/// </summary>
	public void Stop() {
		curveEnabled = false;
	}
}
