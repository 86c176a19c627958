/*
 * Fades the current music out over transitionTime and waits that long plus half a second. Then it
 * restores the volume and plays the new clip, stopping early if no music object exists at that
 * point.
 */
using UnityEngine;
using System.Collections;

public class LevelChangeMusic : MonoBehaviour {
    public AudioClip changeTo;
    public float transitionTime = 2.0f;

	public IEnumerator Trigger() {
        //fade out
        if(Global.currentMusic) {
            Global.currentMusic.FadeVolumeDown(transitionTime);
        }
        yield return new WaitForSeconds(transitionTime + 0.5f);
        if(!Global.currentMusic) yield break;
        Debug.Log("PLAYING MUSIC");
        //fade back in
        Global.currentMusic.SetVolume();
        //change
        Global.currentMusic.PlayClip(changeTo);

	}

}
