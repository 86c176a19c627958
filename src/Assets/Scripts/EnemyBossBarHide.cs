/*
 * Either deactivates the registered boss bar or plays its hide animation.
 */
using UnityEngine;

public class EnemyBossBarHide : MonoBehaviour {

	
	public bool deactivateIt = false;
	
	public void Trigger () {
		Debug.Log ("========= TRIGGERING BOSS BAR HIDE ==========");
		if(deactivateIt) {
			Global.bossBar.gameObject.SetActive(false);
		}
		else {
			Global.bossBar.HideBossBar();
		}
	}
}
