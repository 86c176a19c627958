/*
 * Damages the player ship and instantly kills this enemy once it comes within explodeDistance. The
 * check compares squared lengths to avoid a square root.
 */
using UnityEngine;

public class EnemySelfDestruct : MonoBehaviour {
	
	
	Transform cachedPlayer;
	
	public float damage = 5f;
	public float explodeDistance = 10f;
	
	void Awake () {
		cachedPlayer = Global.playerShip.transform;
	}
	
	void FixedUpdate () {
		if ((transform.position - cachedPlayer.position).sqrMagnitude < explodeDistance * explodeDistance) {
			Global.playerShip.DamageShip(damage);
			
			GetComponent<EnemyController>().InstantKill();
		}
	}
	
}
