/*
 * Marks a zone goal in the editor with an enabled or disabled trigger icon and a line from here to
 * a point on the z axis. That point comes from useObjectForGoal when it is set, and from zoneGoal
 * otherwise.
 */
using UnityEngine;

public class LevelSetZoneGoal : MonoBehaviour
{
	public Transform useObjectForGoal;
	public float zoneGoal;
	public float triggerOffset = 300;
	public float goalSpeed = 1.0f;

	private bool triggered;
	private Transform cachedTransform;
	
	void Awake()
	{
		cachedTransform = transform;
	}

	void OnDrawGizmos()
	{
		if (!triggered)
		{
			Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerEnabled.tif", false);
		}
		else
		{
			Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerDisabled.tif", false);
		}

		if (useObjectForGoal == null)
		{
			Gizmos.DrawLine( transform.position, new Vector3(0, 0, zoneGoal) );
		}
		else
		{
			Gizmos.DrawLine( transform.position, new Vector3(0, 0, useObjectForGoal.position.z) );
		}
	}
}
