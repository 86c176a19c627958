/*
 * Spins the object once Trigger is called, easing its angular velocity from zero up to
 * rotationVector over activationTransitionTime after an optional delay, while
 * increaseVelocityOverTime keeps adding to it. Stop halts and restores the rotation saved at
 * Trigger. SlowStop instead eases the velocity from rotationVector down to zero over one second.
 */
using UnityEngine;
using System.Collections;

public class CommonRotateAdvanced : MonoBehaviour 
{
	public float activationTransitionTime = 2;
	public float startDelay;
	public Vector3 rotationVector;
	public Vector3 increaseVelocityOverTime;
	public bool rotateByLocal;
	
	Vector3 rotationVelocity;
	bool activated;
	bool allowAdd;
	Vector3 startRotation;
	
	public void Trigger()
	{
		// Saved on every call, so Stop returns to the angle held when rotation last started.
		startRotation = transform.eulerAngles;
		if(!activated)
		{
			activated = true;
			allowAdd = true;
		}
		StartCoroutine(TransitionVelocity());
	}
	
	IEnumerator TransitionVelocity()
	{
		if(startDelay != 0)
			yield return new WaitForSeconds(startDelay);
		
		float t = 0;
		
		while(t<1)
		{
			rotationVelocity = new Vector3(Mathf.Lerp(0,rotationVector.x,t),Mathf.Lerp(0,rotationVector.y,t),Mathf.Lerp(0,rotationVector.z,t));
			t += Time.deltaTime/activationTransitionTime;
			yield return null;
		}
		
		rotationVelocity = rotationVector;
	}
	
	private void FixedUpdate()
	{
		if(activated)
		{
			if(!rotateByLocal)
			{
				transform.Rotate(rotationVelocity*Time.deltaTime);
			}
			else
			{
				// Adds to the local Euler angles directly instead of rotating about the axes.
				transform.localEulerAngles += rotationVelocity*Time.deltaTime;
			}
			
			if(allowAdd)
			{
				rotationVelocity += increaseVelocityOverTime*Time.deltaTime;
			}
		}
	}
	
	public void Stop()
	{
		activated = false;
		allowAdd = false;
		transform.eulerAngles = startRotation;
	}
	
	public IEnumerator SlowStop()
	{
		float	t = 0;
		
		allowAdd = false;
		
		while(t < 1)
		{
			rotationVelocity = new Vector3(Mathf.Lerp(	rotationVector.x,0,t),
											Mathf.Lerp(	rotationVector.y,0,t),
											Mathf.Lerp(	rotationVector.z,0,t));
			t += Time.deltaTime;		
			yield return null;
		}
		
		rotationVelocity = Vector3.zero;
		activated = false;
	}
}
