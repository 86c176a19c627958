/*
 * Grows the local scale by scaleVector per second every physics step, and resets to the Awake
 * scale whenever the object is enabled.
 */
using UnityEngine;

public class CommonScale : MonoBehaviour 
{
	public Vector3 scaleVector;

	private Transform cachedTransform;
	
	private Vector3 startScale;
	
	private void Awake()
	{
		cachedTransform = transform;
		startScale = cachedTransform.localScale;
	}

	private void OnEnable()
	{
		cachedTransform.localScale = startScale;
	}
	
	private void FixedUpdate()
	{
		cachedTransform.localScale += scaleVector*Time.deltaTime;
	}
}
