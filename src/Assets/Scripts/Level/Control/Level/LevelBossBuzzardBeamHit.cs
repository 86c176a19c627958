/*
 * Starts the named coroutine on every listed script each time the beam hits, or only on the first
 * hit when triggerOnce is set.
 */
using UnityEngine;

public class LevelBossBuzzardBeamHit : MonoBehaviour {
	//method to run when beam hit
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptMethod = "Trigger";
	public bool triggerOnce;

	bool triggered;

	public void BeamTrigger() {
		if((!triggered && triggerOnce) || !triggerOnce) {
			triggered = true;
			for(int i = 0; i < triggerScripts.Length; i ++) {
				triggerScripts[i].StartCoroutine(triggerScriptMethod);
			}
		}
	}


}
