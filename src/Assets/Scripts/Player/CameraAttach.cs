/*
 * Registers itself in Global. Each LateUpdate shakes the camera by a random offset of up to
 * shakeDensity on each axis, eases that density toward zero and publishes the offset as
 * Global.shakeVector.
 */
using UnityEngine;

public class CameraAttach : MonoBehaviour {
	public Transform attachTo;
	public Vector3 offset;
	public Vector3 rotation;
	public Vector3 rotationOffset;
	public Vector3 influence = Vector3.one;

	public float shakeDensity;

	public AudioSource enemyHitSource;

	void Awake () {
		Global.cameraAttach = this;
	}

	void LateUpdate () {
		// random shake, dying down to rest
		var shake = new Vector3(Random.Range(-shakeDensity, shakeDensity),
		                        Random.Range(-shakeDensity, shakeDensity),
		                        Random.Range(-shakeDensity, shakeDensity));

		// With deltaTime 0.02 the factor is 0.1, so a density of 1 falls to 0.9 this frame.
		shakeDensity = Mathf.Lerp(shakeDensity, 0, 5f * Time.deltaTime);

		Global.shakeVector = shake;

		if (attachTo) {
			// follow the zone 1:1, the moves inside it scaled by influence
			var basePosition = attachTo.parent ? attachTo.parent.position : attachTo.position;

			transform.position = basePosition + Vector3.Scale(attachTo.position - basePosition, influence) + offset + shake;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotation + rotationOffset), 5f * Time.deltaTime);
		}
	}
}
