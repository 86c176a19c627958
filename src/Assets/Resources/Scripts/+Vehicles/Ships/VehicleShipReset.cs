/*
 * On Start, puts the registered player ship back into its inactive default state.
 */
using UnityEngine;

public class VehicleShipReset : MonoBehaviour {
	void Start () {
		Global.playerShip.Reset();
	}
}
