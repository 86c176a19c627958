/*
 * Each physics step, sets the local z scale to the world distance to stretchTo and keeps x and y.
 */
using UnityEngine;

public class CommonStretch : MonoBehaviour {

	public Transform stretchTo;
	
	private Transform cachedTransform;
	
	private void Awake()
	{
		cachedTransform = transform;
	}
	
	void FixedUpdate () 
	{
		cachedTransform.localScale = new Vector3(cachedTransform.localScale.x,cachedTransform.localScale.y,Vector3.Distance(cachedTransform.position,stretchTo.position));
	}
}
