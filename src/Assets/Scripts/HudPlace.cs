/*
 * Places an object at a screen fraction in front of a camera, using offset for x and y. setZPos
 * gives the distance, and 0 means 3.25. Awake uses the camera tagged HudCamera, or TopCamera if
 * useTopCamera is set. With useManualPlacement, Awake does nothing and Trigger places the object
 * using forceCameraOnManualPlacement.
 */
using UnityEngine;

public class HudPlace : MonoBehaviour {

	public Vector2 offset;
	public float setZPos;
	public bool useTopCamera;
	public bool useManualPlacement;
	public Camera forceCameraOnManualPlacement;
	
	void Awake() {
		if (!useManualPlacement) {
			Camera topcam;
			if (!useTopCamera) {
				topcam = GameObject.FindGameObjectWithTag("HudCamera").GetComponent<Camera>();
			} else {
				topcam = GameObject.FindGameObjectWithTag("TopCamera").GetComponent<Camera>();
			}
			// Because 0 selects the 3.25 default, a distance of exactly 0 cannot be set.
			if (setZPos == 0f) {
				transform.position = topcam.ScreenToWorldPoint(new Vector3(topcam.pixelWidth * offset.x, topcam.pixelHeight * offset.y, 3.25f));
			} else {
				transform.position = topcam.ScreenToWorldPoint(new Vector3(topcam.pixelWidth * offset.x, topcam.pixelHeight * offset.y, setZPos));
			}
		}
	}
	
	public void Trigger() {
		if (setZPos == 0f) {
			transform.position = forceCameraOnManualPlacement.ScreenToWorldPoint(new Vector3(forceCameraOnManualPlacement.pixelWidth * offset.x, forceCameraOnManualPlacement.pixelHeight * offset.y, 3.25f));
		} else {
			transform.position = forceCameraOnManualPlacement.ScreenToWorldPoint(new Vector3(forceCameraOnManualPlacement.pixelWidth * offset.x, forceCameraOnManualPlacement.pixelHeight * offset.y, setZPos));
		}
	}
}
