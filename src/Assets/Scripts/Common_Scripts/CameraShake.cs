/*
 * Trigger sets the camera's shake density to shakeAmount; CameraAttach then eases it back to zero.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	public float shakeAmount;

	public void Trigger () {
		Global.cameraAttach.shakeDensity = shakeAmount;
	}
}
