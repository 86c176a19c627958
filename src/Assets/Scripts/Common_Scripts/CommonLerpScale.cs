/*
 * Grows the object from zero scale back to the scale it had at Awake, over scaleTime seconds,
 * every time it is enabled.
 */
using UnityEngine;
using System.Collections;

public class CommonLerpScale : MonoBehaviour
{
	public float scaleTime = 0.5f;
	
	private Vector3 startScale;
	
	private void Awake()
	{
		startScale = transform.localScale;
	}
	
	private void OnEnable()
	{
		StartCoroutine(Scale());	
	}
	
	private IEnumerator Scale()
	{
		float t = 0;
		
		while(t < 1)
		{
			transform.localScale = new Vector3(Mathf.Lerp(0,startScale.x,t),Mathf.Lerp(0,startScale.y,t),Mathf.Lerp(0,startScale.z,t));
			t += Time.deltaTime/scaleTime;
			yield return null;
		}
		// Snaps to the exact start scale, because the loop exits before t reaches 1.
		transform.localScale = startScale;
	}
}
