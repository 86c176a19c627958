/*
 * Each physics step, forces the chosen world Euler axes to the matching offset values and leaves
 * the other axes as they are.
 */
using UnityEngine;

public class CommonLockEulerAngles : MonoBehaviour 
{
	public bool x;
	public bool y;
	public bool z;
	public Vector3 offset;
	
	private Transform cachedTransform;
	
	private void Awake()
	{
		cachedTransform = transform;
	}
	
	private void FixedUpdate() 
	{
		// With all three axes locked, the whole offset is applied in one assignment.
		if(x&&y&&z)
		{
			cachedTransform.eulerAngles = offset;
		}
		else
		{
			if(x)
			{
				cachedTransform.eulerAngles = new Vector3(0f+offset.x,cachedTransform.eulerAngles.y,cachedTransform.eulerAngles.z);
			}
			if(y)
			{
				cachedTransform.eulerAngles = new Vector3(cachedTransform.eulerAngles.x,0f+offset.y,cachedTransform.eulerAngles.z);
			}
			if(z)
			{
				cachedTransform.eulerAngles = new Vector3(cachedTransform.eulerAngles.x,cachedTransform.eulerAngles.y,0f+offset.z);
			}
		}
	}
}
