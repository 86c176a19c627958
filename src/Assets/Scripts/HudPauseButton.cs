/*
 * Registers as Global.hudPauseButton and shows or hides either the in-game pause button or the cog
 * button.
 */
using UnityEngine;

public class HudPauseButton : MonoBehaviour {

	public GameObject pauseButton;
	public GameObject pauseCogButton;
	
	void Awake() {
		Global.hudPauseButton = this;
	}
	
	public void Activate(bool ingameMenu) {
		if (ingameMenu) {
			pauseButton.SetActive(true);
		} else {
			pauseCogButton.SetActive(true);
		}
	}
	
	public void Deactivate(bool ingameMenu) {
		if (ingameMenu) {
			pauseButton.SetActive(false);
		} else {
			pauseCogButton.SetActive(false);
		}
	}
}
