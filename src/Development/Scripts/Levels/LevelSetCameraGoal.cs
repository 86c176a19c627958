/*
 * Changes the main camera's CameraAttach offset once, either when the player zone passes within
 * triggerOffset of this object along z or when Trigger is called directly.
 */
using UnityEngine;

public class LevelSetCameraGoal : MonoBehaviour
{
	public Vector3 goal;
	public bool triggerOnly;
	public float triggerOffset = 300;
	public bool additive = true;
	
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
	}
	
	void FixedUpdate()
	{
		if (!triggerOnly && Global.playerZone && !triggered)
		{
			if (cachedTransform.position.z < (Global.playerZone.position.z + triggerOffset))
			{
				Trigger();
			}
		}
	}
	
	public void Trigger()
	{
		triggered = true;
		if (additive)
		{
			// Additive goals stack on whatever offset is current; the other branch rebuilds the
			// offset from the ship's camera attachment offset plus goal.
			Camera.main.GetComponent<CameraAttach>().offset += goal;
		}
		else
		{
			Camera.main.GetComponent<CameraAttach>().offset = Global.playerShip.cameraAttachment.positionOffset + goal;
		}
	}
}
