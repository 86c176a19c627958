/*
 * Pulls the object toward the player ship on x and z once it is within 70 units, easing in through
 * a ramp value. The listed children are drawn toward their parent's x/z origin at the same rate.
 * OnEnable restores the children's stored start positions so a reused object starts fresh.
 */
using UnityEngine;

public class EnemyLerpToPlayer : MonoBehaviour {
	public float speed = 1f;
	float accell;
	
	public Transform[] lerpChildren;
	Vector3[] lerpChildrenStartLoc;
	
	void Awake () {
		if (lerpChildren.Length > 0) {
			lerpChildrenStartLoc = new Vector3[lerpChildren.Length];
			for (int i = 0; i < lerpChildren.Length; i++) {
				lerpChildrenStartLoc[i] = lerpChildren[i].localPosition;
			}
		}
	}
	
	void OnEnable() {
		accell = 0f;
		if (lerpChildren.Length > 0) {
			for (int i = 0; i < lerpChildren.Length; i++) {
				lerpChildren[i].localPosition = lerpChildrenStartLoc[i];
			}
		}
	}
	
	void FixedUpdate () {
		if (Global.playerShip != null) {
			if ((transform.position - Global.playerShip.transform.position).magnitude < 70f) {
				// accell ramps from 0 to 1 over one second while the ship is close and falls back
				// while it is far.
				accell += Time.deltaTime;
				if (accell > 1) {
					accell = 1;
				}
			} else {
				// Mathf.Lerp clamps its factor to 0..1, so a slightly negative accell left by this
				// decrease moves nothing.
				if (accell > 0) {
					accell -= Time.deltaTime;
				}
			}
			if (accell != 0) {
				// Each step closes speed*accell of the remaining gap. Example: speed 0.1 with
				// accell 1 closes 10% per physics step, so the approach slows as it nears.
				transform.position = new Vector3 (Mathf.Lerp(transform.position.x, Global.playerShip.transform.position.x, speed * accell),
				                                  transform.position.y,
				                                  Mathf.Lerp(transform.position.z, Global.playerShip.transform.position.z, speed * accell));
				
				if (lerpChildren.Length > 0) {
					for (int i = 0; i < lerpChildren.Length; i++) {
						lerpChildren[i].localPosition = new Vector3 (Mathf.Lerp(lerpChildren[i].localPosition.x, 0, speed * accell),
						                                             lerpChildren[i].localPosition.y,
						                                             Mathf.Lerp(lerpChildren[i].localPosition.z, 0, speed * accell));
					}
				}
			}
		}
	}
}
