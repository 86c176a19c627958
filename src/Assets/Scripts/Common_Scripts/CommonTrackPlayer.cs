/*
 * Turns the object toward the player ship each physics step or late update, and eases it back to
 * its starting local rotation while doTracking is off. Tracking runs only while
 * Global.playerActive is set, and turning begins once activation happens on enable, either at once
 * or after activationDelay. The aim point is the player offset by 25 units along world z, or
 * Global.playerGlideSpaceVector when useGlideSpaceVector is set. An alternativeObject replaces the
 * player as the target.
 */
using UnityEngine;
using System.Collections;

public class CommonTrackPlayer : MonoBehaviour 
{
	public float trackAmount = 1;
	public float activationDelay;
	public bool doTracking = true;
	public bool lockX;
	public bool lateUpdate;
	public bool startTrackingOnEnable = true;
	public bool useGlideSpaceVector = false;
	public Transform alternativeObject;
	
	private Quaternion startRotation;
	
	private bool activated;
	
	private Transform playerTransform;
	private Transform cachedTransform;
	
	private void Awake()
	{
		cachedTransform = transform;
		startRotation = cachedTransform.localRotation;
		
		if(alternativeObject)
		{
			playerTransform = alternativeObject;
		}
	}
	
	private void Track()
	{
		// Looked up on each call until the player ship exists, then kept.
		if(playerTransform == null && Global.playerShip)
			playerTransform = Global.playerShip.transform;
		
		if(activated)
		{
			Quaternion lookRotation = new Quaternion();
			
			if(playerTransform)
			{
				if(!useGlideSpaceVector)
				{
					lookRotation = Quaternion.LookRotation((playerTransform.position+new Vector3(0,0,25))-cachedTransform.position);
					
					// Slerp by deltaTime*trackAmount moves a fixed fraction of the remaining angle
					// per step, so turning slows as it nears the target.
					cachedTransform.rotation = Quaternion.Slerp (cachedTransform.rotation, lookRotation , Time.deltaTime* trackAmount);
				}
				else
				{
					lookRotation = Quaternion.LookRotation(Global.playerGlideSpaceVector - cachedTransform.position);
					
					cachedTransform.rotation = Quaternion.Slerp (cachedTransform.rotation, lookRotation , Time.deltaTime* trackAmount);
				}
				
				if(lockX)
				{
					cachedTransform.eulerAngles = new Vector3(0f,cachedTransform.eulerAngles.y,cachedTransform.eulerAngles.z);	
				}
			}
		}
	}
	
	private void DeTrack()
	{
		cachedTransform.localRotation = Quaternion.Slerp (cachedTransform.localRotation , startRotation , Time.deltaTime * 10);		
	}
	
	private void FixedUpdate()
	{
		if(!lateUpdate && Global.playerActive)
		{
			if(doTracking)
			{
				Track();
			}
			else
			{
				DeTrack();
			}
		}
	}
	
	public void Stop()
	{
		doTracking = false;
	}

	private void LateUpdate()
	{
		if(lateUpdate && Global.playerActive)
		{
			if(doTracking)
			{
				Track();
			}
			else
			{
				DeTrack();
			}
		}
	}
	
	private void OnEnable()
	{
		if(startTrackingOnEnable)
		{
			doTracking = true;
		}
		
		if(activationDelay != 0)
		{
			StartCoroutine("DelayedActivation");
		}
		else
		{
			activated = true;
		}
	}
	
	public IEnumerator DelayedActivation()
	{
		yield return new WaitForSeconds(activationDelay);
		activated = true;
	}
}
