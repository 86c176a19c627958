/*
 * Shakes the object's local rotation with three curves sampled at scaled game time, scaled by the
 * strength in multiplier. That strength decays toward zero each physics step, and
 * CommonObjectShakeActivator sets it to start a shake.
 */
using UnityEngine;

public class CommonObjectShake : MonoBehaviour 
{
	public AnimationCurve curveX;
	public AnimationCurve curveY;
	public AnimationCurve curveZ;
	
	public float multiplier;
	public float timeMultiplier = 1;
	public float subtractMultiplierSpeed = 5;
	public bool shakeRotation;
	
	private Vector3 startRotation;
	private Transform cachedTransform;
	
	private void Awake()
	{
		cachedTransform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		startRotation = cachedTransform.localEulerAngles;
	}
	
	void FixedUpdate () 
	{
		Vector3 calcVector = new Vector3(curveX.Evaluate(Time.time*timeMultiplier),curveY.Evaluate(Time.time*timeMultiplier),curveZ.Evaluate(Time.time*timeMultiplier));
		
		if(shakeRotation)
		{
			cachedTransform.localEulerAngles = startRotation + calcVector * multiplier;
		}
		
		// Lerp on its own only approaches zero, so below 0.1 the strength is snapped to zero.
		if(multiplier > 0.1)
			multiplier = Mathf.Lerp(multiplier,0,Time.deltaTime*subtractMultiplierSpeed);
		else if(multiplier != 0)
			multiplier = 0;
	}
}
