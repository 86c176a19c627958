/*
 * Finds the object tagged Special2, or Special when useSpecial2 is off, and starts the Trigger
 * coroutine by name on its CommonTriggerTimed; with no tagged object nothing happens.
 */
using UnityEngine;

public class CommonActivateSpecial : MonoBehaviour {
	
	public bool useSpecial2 = true;
	
	
	private void Trigger() {
		if (useSpecial2) {
			GameObject findSpecial = GameObject.FindGameObjectWithTag("Special2");
			if (findSpecial) 
				findSpecial.GetComponent<CommonTriggerTimed>().StartCoroutine("Trigger");
			
		} else {
			GameObject findSpecial = GameObject.FindGameObjectWithTag("Special");
			if (findSpecial)
				findSpecial.GetComponent<CommonTriggerTimed>().StartCoroutine("Trigger");
		}
	}
	
}
