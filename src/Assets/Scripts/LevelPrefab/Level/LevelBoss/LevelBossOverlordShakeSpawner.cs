/*
 * Jitters this object every physics step to a random integer x offset from -100 to 99 around its
 * starting position.
 */
using UnityEngine;


public class LevelBossOverlordShakeSpawner : MonoBehaviour {

	Vector3 startPos;

	void Awake () {
		startPos = transform.position;
	}

	void FixedUpdate() {
		transform.position = startPos + new Vector3(Random.Range(-100,100),0,0);
	}
}
