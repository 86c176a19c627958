/*
 * On Trigger, sets a CommonTrackPlayer's doTracking to setValueOnTrigger, taking the tracker from
 * this object when none is assigned.
 */
using UnityEngine;

public class CommonToggleTracking : MonoBehaviour {

	public CommonTrackPlayer tracker;
	public bool setValueOnTrigger;
		
	private void Start()
	{
		if(tracker == null)
		{
			tracker = gameObject.GetComponent<CommonTrackPlayer>();
		}
	}
	
	public void Trigger()
	{
		tracker.doTracking = setValueOnTrigger;	
	}
}
