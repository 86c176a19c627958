/*
 * Coroutine that tears down the tally screen: plays the deactivate sound, hides the credits
 * display, starts the background fade and plays "deactivate" on each listed animation. It then
 * switches off two groups of objects after 0.2 and 0.3 seconds, and closes the garage doors one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class HudScoreTallyEnd : MonoBehaviour {

	public Animation[] animationMeshOff;
	public GameObject[] deactivateOnStart;
	public GameObject[] deactivateAnimatiors;
	
	public RendererLerpMaterial backgroundFader;
	
	public AudioController deactivateSound;
	
	public IEnumerator Trigger() {
		deactivateSound.Play();
		Global.hudCreditsDisplay.Hide();
		backgroundFader.StartCoroutine("Trigger");
		foreach(Animation animation in animationMeshOff) {
			animation.Play("deactivate");
		}
		yield return new WaitForSeconds(0.2f);
		foreach(GameObject go in deactivateOnStart) go.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		foreach(GameObject go in deactivateAnimatiors) go.SetActive(false);
		yield return new WaitForSeconds(1f);
		Global.hudBlastDoors.CloseGarage(0);
	}
}
