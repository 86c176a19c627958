/*
 * Publishes this object's camera as Global.topCamera on Awake for other scripts.
 */
using UnityEngine;

public class HudSetTopCamera : MonoBehaviour {

	void Awake () {
		Global.topCamera = transform.camera;
	}
}
