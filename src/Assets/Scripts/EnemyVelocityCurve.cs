/*
 * Adds a velocity contribution to an EnemyController by claiming one new slot in its
 * velocityModifiers array and writing curve samples into it. Trigger zeroes the slot and starts
 * ProcessCurve, which waits startDelay, resets the clock and turns sampling on. FixedUpdate then
 * evaluates the three curves, scaled per axis by multiplier, until evalLength seconds pass. The
 * last sampled value stays in the slot after the curve ends.
 */
using UnityEngine;
using System.Collections;

public class EnemyVelocityCurve : MonoBehaviour {
	public float startDelay;
	
	EnemyController enemy;
	int velocityModifierId;
	
	public AnimationCurve curveX;
	public AnimationCurve curveY;
	public AnimationCurve curveZ;	
	
	public Vector3 multiplier;
	public float evalLength = 1;
	
	public bool enableOnStart = true;
	
	/// <summary>
	/// When set, the slot is claimed on this controller instead of the one on the same object.
	/// </summary>
	public EnemyController forceEnemyController;
	
	bool curveActive = false;
	float currentTime = 0;
	float tempMult = 1f;
	
	void Awake () {
		if (!forceEnemyController) {
			enemy = gameObject.GetComponent<EnemyController>();
		} else {
			enemy = forceEnemyController;
		}
		// Grows the array by one and keeps the new index, so each such component on a controller
		// writes its own slot.
		System.Array.Resize(ref enemy.velocityModifiers, enemy.velocityModifiers.Length + 1);
		velocityModifierId = enemy.velocityModifiers.Length - 1;
	}
	
	void OnEnable () {
		if (enableOnStart) {
			StartCoroutine("Trigger");
		}
	}
	
	public void Trigger () {
		curveActive = false;
		enemy.velocityModifiers[velocityModifierId] = Vector3.zero;
		if (enemy.velocityModifiers[velocityModifierId] != Vector3.zero) {
			enemy.velocityModifiers[velocityModifierId] = new Vector3(0,0,0);
		}
		
		StartCoroutine("ProcessCurve");
	}
	
	void FixedUpdate () {
		if (curveActive) {
			if (currentTime < evalLength) {
				// Example: curveX giving 2 at the current time with multiplier.x 3 sets x to 6.
				enemy.velocityModifiers[velocityModifierId] = new Vector3 (   curveX.Evaluate(currentTime) * multiplier.x,
				                                                              curveY.Evaluate(currentTime) * multiplier.y, 
				                                                              curveZ.Evaluate(currentTime) * multiplier.z);				
				currentTime += Time.deltaTime;
			} else {
				curveActive = false;			
			}
		}
	}
	
	public IEnumerator ProcessCurve () {
		if (startDelay != 0) {
			yield return new WaitForSeconds(startDelay);
		}
		
		// currentTime is reset here, after the delay, so each Trigger replays the curve from its
		// start.
		curveActive = true;
		currentTime = 0;
	}
}
