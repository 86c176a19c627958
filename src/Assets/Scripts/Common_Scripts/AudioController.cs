/*
 * Wraps one AudioSource whose volume is its starting volume scaled by the music or sound setting,
 * read as a percentage. Play, Stop, SetVolume and each fade raise fadeCount. A running fade checks
 * that count every frame and quits once a newer call has raised it.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {
	public AudioSource source;
	public bool isMusic;

	private float startVolume;

	// the latest fade wins, older fades stop
	private int fadeCount;

	void Awake () {
		// Read before the next line rescales it, so it stays the base for ReturnVolume; a start
		// volume of 0.8 at setting 50 plays at 0.4.
		startVolume = source.volume;

		// sources that play on awake start at the settings volume too
		source.volume = ReturnVolume();

		if (isMusic) Global.currentMusic = this;
	}

	float ReturnVolume () {
		if (isMusic) return startVolume * (Global.settingsMusicVolume / 100f);
		return startVolume * (Global.settingsSoundVolume / 100f);
	}

	public void Play () {
		fadeCount++;
		source.volume = ReturnVolume();
		source.Play();
	}

	public void Stop () {
		fadeCount++;
		source.Stop();
	}

	public void PlayClip (AudioClip clip) {
		source.clip = clip;
		Play();
	}

	public void SetVolume () {
		fadeCount++;
		source.volume = ReturnVolume();
	}

	IEnumerator FadeVolume (float to, float fadeTime, int myFade) {
		float from = source.volume;
		float t = 0;

		while (t < 1 && myFade == fadeCount) {
			t += Time.deltaTime / fadeTime;
			source.volume = Mathf.Lerp(from, to, t);
			yield return null;
		}
	}

	public void FadeVolumeDown (float fadeTime) {
		fadeCount++;
		StartCoroutine(FadeVolume(0, fadeTime, fadeCount));
	}

	public IEnumerator FadeOff (float fadeTime) {
		fadeCount++;
		int myFade = fadeCount;

		yield return StartCoroutine(FadeVolume(0, fadeTime, myFade));

		// Stops only if no newer call took over during the fade.
		if (myFade == fadeCount) Stop();
	}

	public IEnumerator FadeIn (float fadeTime) {
		fadeCount++;
		int myFade = fadeCount;

		if (!source.isPlaying) {
			source.volume = 0;
			source.Play();
		}

		yield return StartCoroutine(FadeVolume(ReturnVolume(), fadeTime, myFade));
	}
}
