/*
 * Makes this object follow tracker each frame, either snapping to it or easing toward it,
 * optionally keeping the offset it had when started or enabled. Trigger clears tracker to stop the
 * following.
 */
using UnityEngine;

public class PoolTrackOnSpawn : MonoBehaviour
{
	public Transform 	tracker;
	public bool 		offsetFromSpawn = false;
	public bool			lerpTrack;

	public float		lerpTrackAmount = 1f;	
	
	private  Vector3	offset = Vector3.zero;
	
	
	private void Track(Vector3 offset)
	{
		if(!lerpTrack)
			transform.position = tracker.position + offset;
		else
			transform.position = new Vector3(Mathf.Lerp(transform.position.x, tracker.position.x+offset.x, Time.deltaTime*lerpTrackAmount), Mathf.Lerp(transform.position.y, tracker.position.y+offset.y, Time.deltaTime*lerpTrackAmount),Mathf.Lerp(transform.position.z,tracker.position.z+offset.z,Time.deltaTime*lerpTrackAmount));
	}

    void Update()
    {
    	if(tracker)
    	{
			if(offsetFromSpawn && offset != Vector3.zero)
				Track(offset);
			else
				Track(Vector3.zero);
		}
	}
	
	private void Activate()
	{
		if(offsetFromSpawn && tracker)
			offset = transform.position - tracker.position;
	}
	
	void Start()
	{
		Activate();
	}
	
	void OnEnable()
	{
		Activate();
	}

	public void Trigger()
	{
		tracker = null;
	}
}
