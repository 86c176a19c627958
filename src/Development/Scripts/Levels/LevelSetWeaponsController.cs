/*
 * Trigger starts the weapons controller's Activate coroutine, or deactivates the controller only
 * when it is currently active.
 */
using UnityEngine;

public class LevelSetWeaponsController : MonoBehaviour
{
	public bool setActivated;
	
	public void Trigger()
	{
		if (setActivated)
		{
			Global.currentWeaponsController.StartCoroutine("Activate");
		}
		else if (Global.currentWeaponsController.WeaponsControllerActive)
		{
			Global.currentWeaponsController.Deactivate();
		}
	}
}
