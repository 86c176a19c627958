/*
 * Adds one random amount, drawn between parameters[0] and parameters[1], to every axis of the
 * Awake scale on each enable. It does so again in Start when useOnStart is set.
 */
using UnityEngine;

public class CommonSetScaleRandom : MonoBehaviour 
{
	public float[] parameters;
	public bool useOnStart;
	
	private Vector3 startScale;
		
	private void Awake()
	{
		startScale = transform.localScale;
	}
	
	private void OnEnable()
	{
		SetScale();
	}
	
	private void Start()
	{
		if(useOnStart)
		{
			SetScale();
		}
	}
	
	private void SetScale()
	{
		float calc = Random.Range(parameters[0],parameters[1]);
		transform.localScale = startScale + new Vector3(calc,calc,calc);
	}
}
