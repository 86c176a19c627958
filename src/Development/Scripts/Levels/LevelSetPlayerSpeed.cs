/*
 * Sets Global.playerShip.velocity to goal once the player zone comes within triggerOffset of this
 * object along z, or when Trigger is started directly. The change is either instant or a blend
 * from the current velocity.
 */
using UnityEngine;
using System.Collections;

public class LevelSetPlayerSpeed : MonoBehaviour
{
	public Vector3 goal;
	public bool triggerOnly;
	public float transitionSpeed = 4.0f;
	public float delay;
	public float triggerOffset = 300;
	public bool instant;
	
	private bool triggered;
	private Transform cachedTransform;
	public bool activated;
	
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
	
	void Start()
	{
		Debug.Log("TO SET SPEED LIMIT ON: " + transform.name);
	}
	
	void Update()
	{
		if (Global.playerZone)
		{
			if (!triggerOnly && !triggered)
			{
				if (cachedTransform.position.z < (Global.playerZone.position.z + triggerOffset))
				{
					StartCoroutine("Trigger");
				}
			}
		}
	}
	
	public IEnumerator Trigger()
	{
		if (!instant)
		{
			// This is set before any yield, so Update does not start a second coroutine; activated
			// stays true while the blend runs.
			triggered = true;
			activated = true;
			if (delay != 0)
			{
				yield return new WaitForSeconds(delay);
			}
			
			Vector3 currentGoal = Global.playerShip.velocity;
			float t = 0.0f;
			while (t < 1.0f)
			{
				Global.playerShip.velocity = new Vector3(Mathf.Lerp(currentGoal.x, goal.x, t), Mathf.Lerp(currentGoal.y, goal.y, t), Mathf.Lerp(currentGoal.z, goal.z, t));
				// t grows by deltaTime divided by transitionSpeed, so the default of 4.0 makes the
				// blend take about four seconds after any delay.
				t += (Time.deltaTime / transitionSpeed);
				yield return null;
			}
			activated = false;
		}
		else
		{
			triggered = true;
			Global.playerShip.velocity = goal;
		}
	}
}
