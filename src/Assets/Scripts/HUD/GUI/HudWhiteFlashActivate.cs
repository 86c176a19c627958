/*
 * Starts the global white flash when Trigger is called, or on enable if onStart is set. A
 * timedFlash of zero picks the fixed quarter-second-per-half flash; any other value runs
 * TimedFlash with that duration.
 */
using UnityEngine;

public class HudWhiteFlashActivate : MonoBehaviour {

	public bool onStart;
	public float timedFlash;

	void OnEnable () {
		if(onStart) Trigger();
	}

	public void Trigger () {
		if(timedFlash==0) Global.whiteFlash.StartCoroutine("Trigger");
		else Global.whiteFlash.StartCoroutine("TimedFlash",timedFlash);
	}
}
