/*
 * Waits delayTime seconds, then asks the registered weapons controller to show the secondary-fire
 * tutorial, so that controller's Activate must have run first.
 */
using UnityEngine;
using System.Collections;

public class HudWeaponsControllerRevealTutorial : MonoBehaviour {

	public bool tutorialSecondaryFire;
	public float delayTime;

	public IEnumerator Trigger () {
		yield return new WaitForSeconds(delayTime);
		if(tutorialSecondaryFire) Global.currentWeaponsController.StartCoroutine("RevealTutorialSecondaryFire");
	}
}
