/*
 * Hides the banner ad, wipes all saved PlayerPrefs and loads the "reload" scene.
 */
using UnityEngine;

public class GameKill : MonoBehaviour {
	
	public void Trigger () {
		GameAdController.Instance().KillBannerAd();
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("reload");
	}
	
}
