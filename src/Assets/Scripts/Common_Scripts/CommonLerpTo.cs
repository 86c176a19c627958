/*
 * Moves the object in a straight line from its first recorded position to endPosition over
 * transitionTime seconds, shifted by a random amount up to transitionTimeRandom either way. It
 * runs on enable when onStart is set, or when Trigger is started as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CommonLerpTo : MonoBehaviour 
{
	public Transform endPosition;
	public float transitionTime;
	public float transitionTimeRandom;
	public bool	 onStart;
	
	private Vector3 startPos;
	
	public IEnumerator Trigger()
	{
		float transTime = transitionTime;
		float t = 0;
		
		if(transitionTimeRandom != 0)
		{
			transTime += Random.Range(-transitionTimeRandom,transitionTimeRandom);
		}
		
		// A zero vector means no start was recorded yet, so the first position is kept and reused
		// by later runs.
		if(startPos == Vector3.zero)
		{
			startPos = transform.position;
		}
		
		while(t < 1)
		{
			transform.position = new Vector3(Mathf.Lerp(startPos.x,endPosition.position.x,t),Mathf.Lerp(startPos.y,endPosition.position.y,t),Mathf.Lerp(startPos.z,endPosition.position.z,t));
			t += Time.deltaTime/transTime;	
			yield return null;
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
