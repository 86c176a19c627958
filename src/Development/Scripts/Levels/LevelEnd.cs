/*
 * Ends the level once the player zone comes within triggerOffset of this object along z. If
 * onlyTrigger is set, the level ends only when Trigger or TriggerTimed is started from elsewhere.
 * Trigger waits delayEndLevel, calls LevelController.RequestLevelEnd, then runs ConfirmEnd.
 * ConfirmEnd flashes the screen, halts the ship, spawns the end tally at the origin and unparents
 * pooled objects from the zone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelEnd : MonoBehaviour
{
	public float delayEndLevel;
	public bool onlyTrigger;
	public Transform endTally;
	public float triggerOffset = 300;
	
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
	
	void Start()
	{
		if (!onlyTrigger)
		{
			StartCoroutine("LoopCheck");
		}
	}

	public IEnumerator TriggerTimed (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		StartCoroutine("Trigger");
	}
	
	public IEnumerator Trigger()
	{
		// This is set before the first yield, so a LoopCheck that starts this coroutine stops on
		// its next pass.
		triggered = true;
		
		// Attempt to wait
		if (delayEndLevel != 0)
		{
			yield return new WaitForSeconds(delayEndLevel);
		}
		
		// Notify level has ended
		Global.levelController.RequestLevelEnd();
		
		StartCoroutine(ConfirmEnd());
	}
	
	public IEnumerator ConfirmEnd()
	{
		// Handle effects
		
		yield return new WaitForSeconds(3);
		
		// Flash white
		Global.whiteFlash.StartCoroutine("TimedFlash", 0.2f);
		yield return new WaitForSeconds(0.1f);
		
		// Stop player
		Global.playerShip.velocity = Vector3.zero;
		// Zeroing velocity and clearing Global.allowMovement together halt the ship before the
		// tally is shown.
		Global.allowMovement = false;
		
		// Show the end tally
		Transform newEnd = Instantiate( endTally, Vector3.zero, Quaternion.identity ) as Transform;
		
		yield return new WaitForSeconds(2);
		
		// Detach pooled objects from the current zone so they dont get destroyed
		foreach(Component child in Global.playerZone.transform.GetComponentsInChildren(typeof(Transform), true))
		{
			if ( child.GetComponent<PoolParentToZone>() )
			{
				child.transform.parent = null;
			}
		}
	}
	
	IEnumerator LoopCheck()
	{
		while (!triggered)
		{
			if (Global.playerZone)
			{
				// Distance is how far this object lies beyond the trigger line. Example: end at z
				// 1000, zone at 400 and offset 300 give 300, so the next check comes a second
				// later. Distances from 0 to 100, and the exact band edges, are checked again next
				// frame.
				float distance = cachedTransform.position.z - (Global.playerZone.position.z + triggerOffset);
				if (distance < 0)
				{
					StartCoroutine("Trigger");
				}
				else if (distance > 100 && distance < 500)
				{
					yield return new WaitForSeconds(1);
				}
				else if (distance > 500 && distance < 1500)
				{
					yield return new WaitForSeconds(2);
				}
				else if (distance > 1500 && distance < 3000)
				{
					yield return new WaitForSeconds(3);
				}
				else if (distance > 3000 && distance < 4000)
				{
					yield return new WaitForSeconds(4);
				}
			}
			yield return null;
		}
	}
}
