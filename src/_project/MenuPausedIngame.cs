/*
 * Drives the pause and settings menu. On Start it disables the HUD camera. The in-game variant
 * freezes play: it pauses every other playing AudioSource and sets Time.timeScale to 0. The other
 * variant hides the credits display and shows the difficulty instead. Sound and music volume are
 * read from PlayerPrefs and shown as text plus five checkbox renderers per setting, and the public
 * button methods write new values back. ResumeGame, ReturnToGarage and ClearMenu each re-enable
 * the HUD camera, increment Global.menuUseIndex and destroy the menu; the first two restore the
 * time scale and audio that ActivatePause captured, so they rely on that coroutine having run.
 */
using UnityEngine;
using System.Collections;

public class MenuPausedIngame : MonoBehaviour {
	
	// CLASSWIDE VARIABLES
	private AudioSource[] allSources;
	/// <summary>
	/// Parallel to allSources: entry a is true only if source a was playing and was paused here, so
	/// RevertAudio restarts just those sources.
	/// </summary>
	private bool[] audioSourcePlaying;
	/// <summary>
	/// Time scale in effect before the pause, put back by ResumeGame and ReturnToGarage.
	/// </summary>
	private float preTimeScale;

	// INSPECTOR VARIABLES
	public TextMesh skillDisplay;
	public AudioSource pauseSource;
	public bool ingameMenu = true;
	public Transform eraseSavesPrompt;
	
	public TextMesh soundFXDisplay;
	public TextMesh musicDisplay;
	public Texture checkboxFilledTexture;
	public Texture checkboxEmptyTexture;
	public Renderer[] soundFXCheckboxes;
	public Renderer[] musicCheckboxes;

	/// <summary>
	/// The volume calls at the end pass savePref false, so opening the menu only redraws text and
	/// checkboxes from the stored values and writes nothing back.
	/// </summary>
	void Start() {
		Global.hudCamera.enabled = false;
		if (ingameMenu) StartCoroutine(ActivatePause());
		else {
			Global.hudCreditsDisplay.HideVisibility();
			CheckSkill();	
		}
		
		// sound effects volume
		SetVolume(PlayerPrefs.GetInt("SETTINGS_SOUND_VOLUME"), false, false);
		
		// music volume
		SetVolume(PlayerPrefs.GetInt("SETTINGS_MUSIC_VOLUME"), true, false);
	}
	
	IEnumerator ActivatePause() {
		// The audio capture and the freeze happen one frame after Start, not in Start itself.
		yield return null;
		preTimeScale = Time.timeScale;
		
		allSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		audioSourcePlaying = new bool[allSources.Length];
		
		for (int a=0; a<allSources.Length; a++) {
			// pauseSource is skipped so the menu's own sound is neither paused here nor restarted
			// later.
			if (allSources[a] != pauseSource) {
				if (allSources[a].isPlaying) {
					audioSourcePlaying[a] = true;
					allSources[a].Pause();
				}
			}
		}
		
		pauseSource.Play();
		// The time scale is zeroed only after the audio scan and after pauseSource has started.
		Time.timeScale = 0;
	}
	
	public void RevertAudio () {
		for (int a=0; a<allSources.Length; a++) {
			if (allSources[a] != pauseSource) {
				if (audioSourcePlaying[a])
					allSources[a].Play();
			}
		}
		
		// Emptying both arrays means a second call restarts nothing.
		allSources = new AudioSource[0];
		audioSourcePlaying = new bool[0];
	}
	
	public IEnumerator EraseSavesPrompt() {
		// Moves the menu out to x = 1000 while the erase prompt exists, then back to a fixed x
		// once the prompt instance has been destroyed.
		transform.position = new Vector3(1000, transform.position.y, transform.position.z);
		Transform instEffect = Instantiate(eraseSavesPrompt, Vector3.zero, Quaternion.identity) as Transform;
		
		// Polls by frame with yield return null, which keeps advancing while Time.timeScale is 0,
		// unlike WaitForSeconds.
		while (instEffect!=null)
			yield return null;
			
		transform.position = new Vector3(68.2001f, transform.position.y, transform.position.z);
	}
	
	public void ClearMenu() {
		// Unlike ResumeGame, this leaves the time scale and any paused audio as they are.
		Global.hudCreditsDisplay.RevealVisibility();
		Global.menuUseIndex++;
		Global.hudCamera.enabled = true;
		Destroy(gameObject);
	}

	public void ResumeGame() {
		Time.timeScale = preTimeScale;
		RevertAudio();
		Global.hudCamera.enabled = true;
		Global.menuUseIndex++;
		Destroy(gameObject);
	}
	
	public void ReturnToGarage() {
		// Restores time and audio first, then stops weapons, HUD counters and music, and stores
		// the level's credits in Global.leaveEarlyCreditCollect before asking the blast doors for
		// the "creditClaim" level.
		Global.hudPauseButton.Deactivate(true);
		Time.timeScale = preTimeScale;
		RevertAudio();
		if (Global.currentWeaponsController) Global.currentWeaponsController.Deactivate();
		Global.hudScoreCounter.gameObject.SetActive(false);
		Global.hudCreditsDisplayIngame.gameObject.SetActive(false);
		
		Global.currentMusic.Stop();
		
		Global.leaveEarlyCreditCollect = Global.levelController.levelCredits;

		Global.hudBlastDoors.RequestSwitchLevel("creditClaim", 0, 0, 0);
		Global.hudCamera.enabled = true;
		Global.menuUseIndex++;
		Destroy(gameObject);
	}
	
	public void CheckSkill() {
		// Skill values other than 0, 1 or 2 leave the text unchanged.
		if(Global.skill == 0) skillDisplay.text = "Difficulty: Easy";
		if(Global.skill == 1) skillDisplay.text = "Difficulty: Normal";
		if(Global.skill == 2) skillDisplay.text = "Difficulty: Hard";
	}
	
	public void ChangeSkill() {
		// Cycles the stored PLAYER_SKILL 0 → 1 → 2 → 0, reading PlayerPrefs rather than
		// Global.skill; any other stored value changes nothing, though Save still runs.
		if(PlayerPrefs.GetInt("PLAYER_SKILL") == 0) {
			PlayerPrefs.SetInt("PLAYER_SKILL", 1);
			Global.skill = 1;
			skillDisplay.text = "Difficulty: Normal";
		}
		else if(PlayerPrefs.GetInt("PLAYER_SKILL") == 1) {
			PlayerPrefs.SetInt("PLAYER_SKILL", 2);
			Global.skill = 2;
			skillDisplay.text = "Difficulty: Hard";
		}
		else if(PlayerPrefs.GetInt("PLAYER_SKILL") == 2) {
			PlayerPrefs.SetInt("PLAYER_SKILL", 0);
			Global.skill = 0;
			skillDisplay.text = "Difficulty: Easy";
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// With savePref true the value also goes to the matching Global setting and PlayerPrefs is
	/// saved. The text shows any amount, but checkboxes are redrawn only for 0, 25, 50, 75 and 100.
	/// </summary>
	private void SetVolume(int amount, bool isMusic, bool savePref) {
		if (savePref) {
			if (!isMusic) {
				PlayerPrefs.SetInt("SETTINGS_SOUND_VOLUME", amount);
				Global.settingsSoundVolume = amount;
			}
			else {
				PlayerPrefs.SetInt("SETTINGS_MUSIC_VOLUME", amount);
				Global.settingsMusicVolume = amount;
			}
			PlayerPrefs.Save();
		}
		
		// Both checkbox arrays must hold at least five renderers.
		Renderer[] targetCheckboxes = new Renderer[5];
		if (!isMusic) {
			soundFXDisplay.text = "Sound Volume: " + amount.ToString();
			targetCheckboxes[0] = soundFXCheckboxes[0];
			targetCheckboxes[1] = soundFXCheckboxes[1];
			targetCheckboxes[2] = soundFXCheckboxes[2];
			targetCheckboxes[3] = soundFXCheckboxes[3];
			targetCheckboxes[4] = soundFXCheckboxes[4];
		}
		else {
			musicDisplay.text = "Music Volume: " + amount.ToString();
			targetCheckboxes[0] = musicCheckboxes[0];
			targetCheckboxes[1] = musicCheckboxes[1];
			targetCheckboxes[2] = musicCheckboxes[2];
			targetCheckboxes[3] = musicCheckboxes[3];
			targetCheckboxes[4] = musicCheckboxes[4];
		}
		
		// Filled boxes number amount / 25 + 1. For 50, boxes 0 to 2 get the filled texture and 3
		// and 4 the empty one, so even 0 shows one filled box.
		if (amount == 0) {
			targetCheckboxes[0].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[1].material.SetTexture("_MainTex", checkboxEmptyTexture);
			targetCheckboxes[2].material.SetTexture("_MainTex", checkboxEmptyTexture);
			targetCheckboxes[3].material.SetTexture("_MainTex", checkboxEmptyTexture);
			targetCheckboxes[4].material.SetTexture("_MainTex", checkboxEmptyTexture);
		}
		else if (amount == 25) {
			targetCheckboxes[0].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[1].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[2].material.SetTexture("_MainTex", checkboxEmptyTexture);
			targetCheckboxes[3].material.SetTexture("_MainTex", checkboxEmptyTexture);
			targetCheckboxes[4].material.SetTexture("_MainTex", checkboxEmptyTexture);
		}
		else if (amount == 50) {
			targetCheckboxes[0].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[1].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[2].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[3].material.SetTexture("_MainTex", checkboxEmptyTexture);
			targetCheckboxes[4].material.SetTexture("_MainTex", checkboxEmptyTexture);
		}
		else if (amount == 75) {
			targetCheckboxes[0].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[1].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[2].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[3].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[4].material.SetTexture("_MainTex", checkboxEmptyTexture);
		}
		else if (amount == 100) {
			targetCheckboxes[0].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[1].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[2].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[3].material.SetTexture("_MainTex", checkboxFilledTexture);
			targetCheckboxes[4].material.SetTexture("_MainTex", checkboxFilledTexture);
		}
	}
	
	/// <summary>
	/// Button entry points: each stores one fixed level through SetVolume with savePref true.
	/// </summary>
	public void SetVolumeSound100() {
		SetVolume(100, false, true);
	}
	
	public void SetVolumeSound75() {
		SetVolume(75, false, true);
	}

	public void SetVolumeSound50() {
		SetVolume(50, false, true);
	}

	public void SetVolumeSound25() {
		SetVolume(25, false, true);
	}

	public void SetVolumeSound0() {
		SetVolume(0, false, true);
	}
	
	public void SetVolumeMusic100() {
		SetVolume(100, true, true);
	}
	
	public void SetVolumeMusic75() {
		SetVolume(75, true, true);
	}

	public void SetVolumeMusic50() {
		SetVolume(50, true, true);
	}

	public void SetVolumeMusic25() {
		SetVolume(25, true, true);
	}

	public void SetVolumeMusic0() {
		SetVolume(0, true, true);
	}
}
