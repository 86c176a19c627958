/*
 * Starts the named coroutine on every listed script a random number of times, pausing between
 * rounds.
 */
using UnityEngine;
using System.Collections;

public class CommonRandomTriggerRepeat : MonoBehaviour 
{
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptsMethod = "Trigger";
	public int repeatLow;
	public int repeatHigh = 5;
	public float delayPerRepeat = 0.5f;
	
	public IEnumerator Trigger()
	{
		// Integer Random.Range excludes the upper bound, so 0 and 5 give 0 to 4 rounds.
		int repeatCount = Random.Range(repeatLow,repeatHigh);
		
		for(int i=0;i<repeatCount;i++)
		{
			foreach(MonoBehaviour s in triggerScripts)
			{
				s.StartCoroutine(triggerScriptsMethod);
			}
			
			yield return new WaitForSeconds(delayPerRepeat);
		}
	}
}
