/*
 * Waits one frame, then a random time between waitTimeLow and waitTimeHigh, then starts the named
 * coroutine on every listed script. This runs on each enable when onStart is set, and on every
 * Trigger call.
 */
using UnityEngine;
using System.Collections;

public class CommonTriggerTimedRandom : MonoBehaviour {
	
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptsMethod = "Trigger";
	public float waitTimeLow = 1;
	public float waitTimeHigh = 1.5f;
	
	public bool onStart = true;
	
	public IEnumerator WaitTime () {
		yield return null;	// wait one frame
		// A zero waitTimeHigh skips the random wait, leaving only the one-frame delay.
		if(waitTimeHigh != 0) yield return new WaitForSeconds(Random.Range(waitTimeLow, waitTimeHigh));
		// trigger all
		for(int a=0;a<triggerScripts.Length;a++) {
			triggerScripts[a].StartCoroutine(triggerScriptsMethod);
		}
	}
	
	void OnEnable () {
		if(onStart) StartCoroutine("WaitTime");
	}
	
	public void Trigger () {
		StartCoroutine("WaitTime");	
	}
	
	
}
