/*
 * Each run of WaitTime waits waitTime seconds, then starts the named coroutine on every script in
 * one randomly chosen set, provided the watched enemy is absent or still has health. Once setLimit
 * runs have happened, or when setLimit is zero, a run fires triggerAfterLimit instead. Stop keeps
 * sets from firing, and OnEnable re-arms the loop and restarts the count.
 */
using UnityEngine;
using System.Collections;

public class CommonTriggerSetRandom : MonoBehaviour 
{
	public TriggerSet[] triggerSets;
	public float waitTime = 1;
	public int	setLimit;
	public bool onStart = true;
	public bool noRepeatedSet;
	public TriggerSet triggerAfterLimit;
	public EnemyController checkControllerIsAlive;
	
	private bool loopActive;
	private int	 setsUsed;
	/// <summary>
	/// Starts at 99 so that, with fewer than 100 sets, the first pick never counts as a repeat.
	/// </summary>
	private int previousSet = 99;

	private void TriggerFinalSet()
	{
		Debug.Log("Triggering final set");
		foreach(MonoBehaviour s in triggerAfterLimit.triggerScripts)
		{
			s.StartCoroutine(triggerAfterLimit.triggerScriptsMethod);
		}
	}
	
	public void ForceLimit(int limit)
	{
		// Restarts the count so the new limit applies from now.
		this.setsUsed = 0;
		this.setLimit = limit;
	}
	
	public IEnumerator WaitTime()
	{
		if(setsUsed >= setLimit || setLimit == 0)
		{
			TriggerFinalSet();
		}
		else
		{
			yield return null; //Audio pre-check

			if (waitTime != 0)
			{
				yield return new WaitForSeconds(waitTime);
			}
			if(checkControllerIsAlive == null || checkControllerIsAlive.currentHealth > 0)
			{
				if(setLimit != 0)
				{
					setsUsed ++;
				}
				
				int randomSet = 0;
				
				while(true)
				{
					randomSet = Random.Range(0,triggerSets.Length);
					
					// Rerolls a frame later while the pick matches the last set, unless there is
					// only one set.
					if(!noRepeatedSet || randomSet != previousSet || triggerSets.Length == 1)
					{
						break;
					}
					else
					{
						yield return null;
					}
				}
				
				if(noRepeatedSet)
				{
					previousSet = randomSet;
				}
				
				if(loopActive)
				{
					foreach(MonoBehaviour script in triggerSets[randomSet].triggerScripts)
					{
						script.StartCoroutine(triggerSets[randomSet].triggerScriptsMethod);
					}
				}
			}
		}
	}
	
	private void Stop()
	{
		loopActive = false;
		setsUsed = 0;
	}
	
	private void OnEnable()
	{
		loopActive = true;
		setsUsed = 0;
		if(onStart)
		{
			StartCoroutine("WaitTime");
		}
	}
	
	public void Trigger()
	{
		if(loopActive)
		{
			StartCoroutine("WaitTime");
		}
	}
	
	[System.Serializable]
	public class TriggerSet
	{
		public MonoBehaviour[] triggerScripts;
		public string triggerScriptsMethod = "Trigger";
	}
}
