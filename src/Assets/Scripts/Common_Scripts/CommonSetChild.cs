/*
 * On Trigger, reparents every listed transform under this object, which keeps their world
 * positions.
 */
using UnityEngine;

public class CommonSetChild : MonoBehaviour 
{
	public Transform[] childrenToSet;
	private Transform cachedTransform;
	
	private void Awake()
	{
		cachedTransform = transform;
	}
	
	public void Trigger()
	{
		foreach(Transform t in childrenToSet)
		{
			t.parent = cachedTransform;
		}	
	}
}
