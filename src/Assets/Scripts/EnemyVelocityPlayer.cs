/*
 * Each physics step, copies the player ship's velocity into a new slot of this object's
 * EnemyController velocityModifiers, scaled by multiply unless multiply is 0, which copies it
 * unscaled.
 */
using UnityEngine;

public class EnemyVelocityPlayer : MonoBehaviour {
	
	EnemyController enemy;
	int velocityModifierId;
	public float multiply;
	
	void Awake () {
		enemy = gameObject.GetComponent<EnemyController>();
		System.Array.Resize(ref enemy.velocityModifiers, enemy.velocityModifiers.Length + 1);
		velocityModifierId = enemy.velocityModifiers.Length - 1;
	}
	
	void FixedUpdate () {
		if (Global.playerShip) {
			if (multiply != 0) {
				enemy.velocityModifiers[velocityModifierId] = Global.playerShip.velocity * multiply;
			} else {
				enemy.velocityModifiers[velocityModifierId] = Global.playerShip.velocity;
			}
		}
	}
}
