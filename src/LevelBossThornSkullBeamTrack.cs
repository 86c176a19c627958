/*
 * Each physics step turns this object a share of the way toward the tracker and stretches the beam
 * along its local Z to match the beam-to-tracker distance.
 */
using UnityEngine;

public class LevelBossThornSkullBeamTrack : MonoBehaviour
{
    public Transform tracker;
    public Transform beam;
	
	void FixedUpdate()
	{
        Quaternion rotation = Quaternion.LookRotation(tracker.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 20);
        // Local Z scale is the world distance times 0.065, so a tracker 20 units from the beam
        // gives a Z scale of 1.3, while X and Y stay at 1.
        beam.localScale = new Vector3(1,1,(beam.position - tracker.position).magnitude * 0.065f);
	}
}
