/*
 * Holds a collision damage and whom it hits; IsEnabled reports enabled.
 */
using UnityEngine;

public class WorldDamage : MonoBehaviour {

	public float collisionDamage = 5;

	public bool damagePlayer = true;
	public bool damageEnemy = true;

	public bool IsEnabled () {
		return enabled;
	}
}
