/*
 * Writes an oscillating velocity into its own new slot of an EnemyController's velocityModifiers.
 * It uses a sine on x and, when targetSpeed.y is non-zero, a cosine on z, each scaled by
 * pingAmount. On enable the phase clock restarts, shifted by offsetTime, and a multiplier ramps
 * from 0 to 1 in about 0.2 seconds so the motion eases in. Stop leaves the last written value in
 * the slot and can snap x to 0.
 */
using UnityEngine;
using System.Collections;

public class EnemyVelocityPingPong : MonoBehaviour {
	EnemyController enemy;
	int velocityModifierId;
	
	bool allowMove = true;
	
	public bool reverse;
	
	public Transform rotateTowardsDirection;
	public Vector3 rotateTowardsOffset;
	
	public float offsetTime;
	float startTime;
	
	public bool resetToZeroOnStop;
	
	public Vector2 pingAmount = new Vector2(5,0);
	public Vector2 targetSpeed = new Vector2(5, 0);
	
	float cos;
	float zCos;
	
	public float smoothOnTime = 1f;
	float multiplier;
	
	public EnemyController forceEnemyController;
	
	void Awake () {
		if (!forceEnemyController) {
			enemy = gameObject.GetComponent<EnemyController>();
		} else {
			enemy = forceEnemyController;
		}
		// Same slot-claiming step as the other velocity components; the index is kept for every
		// later write.
		System.Array.Resize(ref enemy.velocityModifiers, enemy.velocityModifiers.Length + 1);
		velocityModifierId = enemy.velocityModifiers.Length - 1;
	}
	
	void FixedUpdate () {
		if (allowMove) {
			Vector3 temp = new Vector3(0, 0, 0);
			
			if (!reverse) {
				// Example: pingAmount.x 5 and targetSpeed.x 5 give 5*sin(5t), swinging between -5
				// and 5 about every 1.26 seconds.
				temp.x = Mathf.Sin((Time.time - startTime) * targetSpeed.x) * pingAmount.x;
			} else {
				temp.x = -Mathf.Sin((Time.time - startTime) * targetSpeed.x) * pingAmount.x;
			}
			
			if (targetSpeed.y != 0) {
				temp.z = Mathf.Cos((Time.time - startTime) * targetSpeed.y) * pingAmount.y;
			}
			
			enemy.velocityModifiers[velocityModifierId] = temp * multiplier;
		}
	}
	
	void OnEnable () {
		// A positive offsetTime moves the zero point of the phase clock later, so the elapsed time
		// starts negative.
		startTime = Time.time + offsetTime;
		allowMove = true;
		multiplier = 0f;
		
		StartCoroutine("SmoothOn");
	}
	
	IEnumerator SmoothOn () {
		while (multiplier < 1f) {
			// At 5 per second the ramp passes 1 after about 0.2 seconds, and the assignment after
			// the loop trims the overshoot.
			multiplier += Time.deltaTime * 5;
			yield return null;
		}
		multiplier = 1;
	}
	
	
	public void Stop () {
		allowMove = false;
		
		if (resetToZeroOnStop) {
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}
	}
	
}
