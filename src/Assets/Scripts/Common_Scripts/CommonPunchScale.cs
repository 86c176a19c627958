/*
 * Plays a scale punch over the length of punchCurve, either adding the scaled curve value to the
 * Awake scale or multiplying that scale by it. Afterwards it restores the scale, or leaves it at
 * zero.
 */
using UnityEngine;
using System.Collections;

public class CommonPunchScale : MonoBehaviour 
{
	public AnimationCurve punchCurve;
	public float multiplier = 1;
	public bool multiplyOnOriginalScale;
	public bool scaleToZeroIfNotActive;
	
	public bool onStart;
	private bool punching;
	private Vector3 initScale;
	
	private void Awake()
	{
		initScale = transform.localScale;
	}

	public IEnumerator Trigger()
	{
		if(scaleToZeroIfNotActive)
		{
			transform.localScale = Vector3.zero;
		}
		
		// The punching flag makes Trigger do nothing while a punch is running, so overlapping
		// calls do not stack.
		if(!punching)
		{
			punching = true;
			float currentTime = 0;
			
			// The punch lasts until the time of the curve's last key.
			while(currentTime < punchCurve[(punchCurve.length-1)].time)
			{
				float eval = punchCurve.Evaluate(currentTime)*multiplier;
		
				if(!multiplyOnOriginalScale)
				{
					transform.localScale = initScale+new Vector3(eval,eval,eval);
				}
				else
				{
					transform.localScale = new Vector3(initScale.x*eval,initScale.y*eval,initScale.z*eval);
				}
				
				
				currentTime += Time.deltaTime;
				yield return null;
			}
			if(!scaleToZeroIfNotActive)
			{
				transform.localScale = initScale;
			}
			else
			{
				transform.localScale = Vector3.zero;
			}
			punching = false;
		}
	}
	
	private void OnEnable()
	{
		if(onStart)
		{
			StartCoroutine(Trigger());	
		}
	}
}
