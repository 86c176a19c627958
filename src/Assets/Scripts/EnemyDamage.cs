/*
 * Trigger applies a fixed damage amount to the linked controller.
 */
using UnityEngine;

public class EnemyDamage : MonoBehaviour {

	public EnemyController controller;
	
	public float damage;
	
	public void Trigger () {
		controller.Damage(damage, gameObject);
	}
}
