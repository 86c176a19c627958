/*
 * Trigger stops a music controller, optionally Global.currentMusic, after startDelay seconds. It
 * fades out over fadeTime through FadeOff, or stops at once when fadeTime is 0.
 */
using UnityEngine;
using System.Collections;

public class LevelStopMusic : MonoBehaviour {

	public AudioController audioController;
	public float startDelay;

	public bool findMusicPlayer = false;

	public float fadeTime = 2f;

	public IEnumerator Trigger () {

		if(findMusicPlayer) {
			audioController = Global.currentMusic;
		}

		if(startDelay != 0) {
			yield return new WaitForSeconds(startDelay);
		}

		Debug.Log("Fading off");

		if(fadeTime != 0) {
			audioController.StartCoroutine("FadeOff", fadeTime);
		} else {
			audioController.Stop ();
		}

		yield return null;
	}

}
