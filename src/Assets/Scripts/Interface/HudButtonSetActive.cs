/*
 * On Trigger, sets each listed HudButton's buttonActive to setTo, which enables or blocks its
 * touches.
 */
using UnityEngine;

public class HudButtonSetActive : MonoBehaviour {

	public HudButton[] buttons;
	public bool setTo;

	public void Trigger () {
		foreach(HudButton button in buttons) button.buttonActive = setTo;
	}
}
