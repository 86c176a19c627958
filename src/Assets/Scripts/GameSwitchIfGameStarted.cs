using UnityEngine;
using System.Collections;

public class GameSwitchIfGameStarted : MonoBehaviour {
	
	//Allows us to check if a certain level is unlocked before we give the Go Ahead
	[HideInInspector]
	public bool allowPassage = false;
	public Transform loginPrompt;
	public MeshRenderer blackFader;
	
	/// <summary>
	/// Retries Start one frame later until the saved state has finished loading.
	/// </summary>
	IEnumerator RecheckAfterYield () {
		yield return null;
		Start();
	}

	void Start () {
		
		//Used to disable Yield on Awake update of SavedState
		if (!GameUserState.Instance().SettingsLoaded) {
			StartCoroutine(RecheckAfterYield());
			return;
		}
		
		//Checking if we have unlocked the 2nd Level - determines if we load into Intermission or GameStart
		if (GameUserState.Instance().CasualLevelsUnlocked[1] == true) {
			blackFader.enabled = false;
			
			Global.hudBlastDoors.RequestSwitchLevel("intermission", 0, 0f, 0.6f);
			StartCoroutine(RevealLogin());
		}else {
			allowPassage = true;
			Application.LoadLevel("gameStart");
		}
	}
	
	void Awake () {
		// Registers this as Global.gameSwitcher before any Start runs.
		Global.gameSwitcher = this;
	}
	
	IEnumerator RevealLogin () {
		yield return new WaitForSeconds(1.5f);
		
		if (PlayerPrefs.GetInt("PLAYER_DEFAULT_LOGIN") == 1) {
			Transform prompt = Instantiate(loginPrompt, Vector3.zero, Quaternion.identity) as Transform;
			// Passage stays closed until the login prompt is destroyed.
			while (prompt != null) {
				yield return null;
			}
		}
		
		allowPassage = true;
	}
	

}
