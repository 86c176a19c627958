using UnityEngine;

public class GamePause : MonoBehaviour {
	
	public Transform pauseMenu;
	
	public void Trigger () {
		//Only pause while time is running
		//Allow pause if Weapons Controller is active
		//Allow pause if Intermission Level
		if ((Time.timeScale != 0) && ((Global.currentWeaponsController != null && Global.currentWeaponsController.WeaponsControllerActive) || Application.loadedLevelName == "intermission")) {
			// Each accepted call spawns a new pause menu instance at the origin.
			Instantiate(pauseMenu, Vector3.zero, Quaternion.identity);
		}
	}
}
