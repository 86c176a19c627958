/*
 * Provides a lazily found scene instance and a call that unloads unused resources. On Start it
 * seeds first-launch volume defaults, then copies the saved volumes into Global.
 */
using UnityEngine;
using Kongregate;

public class GameController : MonoBehaviour
{
	static GameController cont;
	
	public static GameController Instance () {
		// The found instance is cached; an error is logged and null returned when none exists.
		if(!cont) {
			cont = (GameController)FindObjectOfType(typeof(GameController));
			if (!cont)
				Debug.LogError ("No script found!");
		}
		return cont;
	}
	
	public void ClearAssets () {
		Resources.UnloadUnusedAssets();
	}

	void Start () {
		// GetInt returns 0 for a missing key, so the defaults of 100 are written only on the first
		// launch.
		if (PlayerPrefs.GetInt("GAME_HAS_BEEN_LAUNCHED") == 0) {
			PlayerPrefs.SetInt("SETTINGS_SOUND_VOLUME", 100);
			PlayerPrefs.SetInt("SETTINGS_MUSIC_VOLUME", 100);
			PlayerPrefs.SetInt("GAME_HAS_BEEN_LAUNCHED", 1);
			PlayerPrefs.Save();
		}
		
		Global.settingsSoundVolume = PlayerPrefs.GetInt("SETTINGS_SOUND_VOLUME");
		Global.settingsMusicVolume = PlayerPrefs.GetInt("SETTINGS_MUSIC_VOLUME");
	}
}
