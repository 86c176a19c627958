/*
 * Scales a bar's x each frame to the player ship's current-to-start health ratio times multiplier;
 * it stays frozen while the player is inactive or no ship exists.
 */
using UnityEngine;

public class HudSetHealthBar : MonoBehaviour {

	public Transform healthBarJoint;

	VehicleShipController cont;
	public float multiplier=1f;

	void Awake () {
		if(!healthBarJoint) healthBarJoint=transform;
	}

	void Update () {
		cont = Global.playerShip;
		if(cont && Global.playerActive) healthBarJoint.localScale = new Vector3((cont.currentHealth/cont.startHealth)*multiplier,1,1);
	}
}
