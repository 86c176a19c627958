/*
 * After one frame and waitTime seconds, starts the named coroutine on each non-null listed script.
 * It runs on enable when onStart is set, in Start instead when useStartOverride is set, or on each
 * Trigger. Stop with onStopDisableCompletely set blocks every later firing, even one already
 * waiting.
 */
using UnityEngine;
using System.Collections;

public class CommonTriggerTimed : MonoBehaviour 
{
	public MonoBehaviour[] triggerScripts;
	public bool useStartOverride;
	public bool onStopDisableCompletely;
	public bool debug;

	public string triggerScriptsMethod = "Trigger";
	public float waitTime = 1f;
	public bool onStart = true;
	
	private bool disabled;
	
	
	public IEnumerator WaitTime()
	{
		yield return null; //Audio pre-check
		
		if(!disabled && gameObject.activeSelf)
		{
			if ( debug )
			{
				Debug.Log("CommonTriggerTimed: Waiting out for " + waitTime + " second(s)" );
			}
			if ( waitTime != 0 )
			{
				yield return new WaitForSeconds(waitTime);
			}
			if ( debug )
			{
				Debug.Log("CommonTriggerTimed: Activated" );
			}
			// Checked again after the wait, so a Stop during the delay still cancels the firing.
			if(!disabled)
			{
				foreach(MonoBehaviour script in triggerScripts)
				{
					if(script!=null)
					{
						script.StartCoroutine(triggerScriptsMethod);
					}
				}
			}
		}
	}
	
	private void OnEnable()
	{
		if ( debug )
		{
			Debug.Log("CommonTriggerTimed: Enabled" );
		}
		// useStartOverride moves the first run from every enable to Start, which runs only once.
		if(onStart && !useStartOverride)
		{
			StartCoroutine("WaitTime");
		}
	}


	private void Start()
	{
		if ( debug )
		{
			Debug.Log("CommonTriggerTimed: Started" );
		}
		if(useStartOverride)
		{
			
			StartCoroutine("WaitTime");
		}
	}

	
	public void Trigger()
	{
		StartCoroutine("WaitTime");
	}
	
	public void Stop()
	{
		if(onStopDisableCompletely)
		{
			disabled = true; //This is jenky, but functional
		}
	}
}
