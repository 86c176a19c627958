// MonoBehavior that triggers a bunch of MonoBehaviours
// useful for starting cutscenes

using UnityEngine;
using System.Collections;

public class CommonTriggerTimedSequence : MonoBehaviour {

	// We use this custom class for displaying a field for each of the scripts to be sequenced
	// in the editor
	[System.Serializable]
	public class ScriptSequence {
		public MonoBehaviour[] triggerScripts;
		public string triggerScriptsMethod = "Trigger";
	}
	
	public ScriptSequence[] scriptSequence;
	
	public float waitTime = 0.5f;	// Time to wait between triggering scripts
	
	public float waitTimeRandomDeviation = 0.25f;	// This is a max deviation, a random buffer for the waitTime
				
	/// <summary>
	/// Each group's scripts start together, then the next group waits waitTime plus up to
	/// waitTimeRandomDeviation, 0.5 to 0.75 seconds by default. The wait also follows the last
	/// group.
	/// </summary>
	public IEnumerator Trigger () {
		
		// each entry in our ScriptSequence arrays
		foreach(ScriptSequence ss in scriptSequence) {
			// let's run through each script attached to it
			foreach(MonoBehaviour s in ss.triggerScripts) {
				// and launch a coroutine in each one
				s.StartCoroutine(ss.triggerScriptsMethod);
			}
			// Now we wait a bit according to the specified delay time
			// used to give drama effects and whatnot
		    yield return new WaitForSeconds(waitTime + Random.Range(0,waitTimeRandomDeviation));
		}
		
		// Adds one more frame after the last group's wait.
		yield return null;
	}
	
}
