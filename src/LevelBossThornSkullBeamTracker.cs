/*
 * Each frame it eases this object's X and Z toward the player ship and pins Y to 0, closing a
 * speed times frame-time fraction of the gap per frame.
 */
using UnityEngine;

public class LevelBossThornSkullBeamTracker : MonoBehaviour {

    public float speed = 1;

	void Update() {
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, Global.playerShip.transform.position.x, speed * Time.deltaTime), 0, Mathf.Lerp(transform.position.z, Global.playerShip.transform.position.z, speed * Time.deltaTime));
	}
}
