/*
 * Runs a pooled player projectile. Fire resets tracking, position, rotation and lifespan, then
 * moves the projectile in one of two ways: a single force push, or, with useTranslateForForce, a
 * translation on every FixedUpdate. FixedUpdate adds to usedLifespan. Once usedLifespan passes
 * projectileLifespan, CheckExit ends the shot: end effects spawn only if alwaysSpawnEndEffects is
 * set, and the projectile despawns only if despawnOnExit is set. Hits call EndLife or Rebound from
 * outside. Homing steers toward the living enemy found in Global.lastEnemySpawn when Fire was
 * called.
 */
using UnityEngine;
using PathologicalGames;

[RequireComponent(typeof(Rigidbody))]
public class ProjectileController : MonoBehaviour {

	public string attachedPool = "Projectiles";
	public float damage;
	public float speed;
	public float projectileLifespan = 2.0f;
	public float spray;
	public bool isAlive = true;
	public bool oneHitProjectile = true;
	public bool useTranslateForForce;
	public bool despawnOnExit;
	public Transform[] spawnOnDeath;
	public string spawnOnDeathPool = "Effects";
	public bool alwaysSpawnEndEffects;
	public MonoBehaviour[] triggerOnHitEnemy;
	public bool fullRestartOnRespawn;
	public bool lookAtEnemyOnFire;
	public bool reboundable;
	[HideInInspector]
	public float usedLifespan;
	//track enemies stuff
	public float trackEnemiesAmount;
	private Transform currentTarget;
	private EnemyController currentTargetController;
	//track enemies stuff end
	private void SetPosition(Vector3 spawnPosition) {
		rigidbody.MovePosition(spawnPosition);
		if(fullRestartOnRespawn) {
			transform.position = spawnPosition;
		}
	}
	
	private void SetRotation(float spawnRotation) {
		// Spray adds a random yaw offset. With spawnRotation 90 and spray 5, the heading falls
		// between 85 and 95 degrees.
		if(spray == 0) {
			transform.eulerAngles = new Vector3(0f, spawnRotation, 0f);
		} else {
			transform.eulerAngles = new Vector3(0f, spawnRotation + Random.Range(-spray, spray), 0f);
		}
	}
	
	private void AddSpeedForce() {
		if(useTranslateForForce == false) {
			// Force is added only while the body is still. SetCoordinates zeroes velocity first,
			// so each Fire and Rebound gets one fresh push. With speed 10, that push is a force of
			// 500 along local forward.
			if(rigidbody.velocity == Vector3.zero) {
				rigidbody.AddRelativeForce(Vector3.forward * speed * 50f);
			}
		}
	}
	
	private void TrackEnemy() {
		if(useTranslateForForce) {
			// Turns a fraction of the remaining angle each step. With a 0.02 step and
			// trackEnemiesAmount 5, it closes 10% of the gap.
			Quaternion tq = Quaternion.LookRotation((currentTarget.position - transform.position));
			rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, tq, Time.deltaTime * trackEnemiesAmount));
		} else {
			Debug.LogError("Projectile Error: You must use useTranslateForForce if you have a tracking projectile!");
		}
	}
	
	private void MoveProjectile() {
		if(useTranslateForForce) {
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
		//track enemy
		if(currentTarget != null && currentTargetController.currentHealth > 0) {
			TrackEnemy();
		}
	}
	
	private void FixedUpdate() {
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so the lifespan counts physics
		// time.
		usedLifespan += Time.deltaTime;

		CheckExit ();
		MoveProjectile ();
	}
	
	public void SetCoordinates(Vector3 spawnPosition, float spawnRotation) {
		collider.enabled = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		SetPosition (spawnPosition);
		SetRotation (spawnRotation);
		collider.enabled = true;
	}

	private void ConfigureTracking() {
		currentTarget = null;
		currentTargetController = null;

		// Tracking needs a non-zero trackEnemiesAmount and a living last-spawned enemy. Otherwise
		// both fields stay null and MoveProjectile never steers.
		if(trackEnemiesAmount != 0 && Global.lastEnemySpawn != null && Global.lastEnemySpawn.currentHealth > 0) {
			currentTarget = Global.lastEnemySpawn.transform;
			currentTargetController = Global.lastEnemySpawn;
		}
	}

	private void OnEnable() {
		isAlive = true;
		usedLifespan = 0.0f;
	}

	public void Fire(Vector3 spawnPos, float spawnRotation) {
		// Tracking is chosen before the move. AddSpeedForce comes after SetCoordinates has zeroed
		// velocity. LookAtEnemy runs last, so its facing replaces the sprayed rotation.
		ConfigureTracking ();
		SetCoordinates (spawnPos, spawnRotation);
		isAlive = true;
		usedLifespan = 0.0f;
		AddSpeedForce ();
		LookAtEnemy ();
	}

	private void LookAtEnemy() {
		if(lookAtEnemyOnFire == true) {
			if(Global.lastEnemySpawn != null && Global.lastEnemySpawn.currentHealth > 0) {
				transform.LookAt(Global.lastEnemySpawn.transform, transform.up);
			}
		}
	}
	
	private void CheckExit() {
		// isAlive going false makes this exit run only once per life.
		if(isAlive && usedLifespan > projectileLifespan) {
			isAlive = false;
			// Passing false means end effects spawn here only when alwaysSpawnEndEffects is set.
			SpawnEndEffects (false);
			DespawnOnExit ();
		}
	}
	
	/// <summary>
	/// Returns whether the projectile went back to its pool. EndLife relies on a false result to
	/// park the projectile instead.
	/// </summary>
	private bool DespawnOnExit() {
		if(despawnOnExit) {
			if(speed > 0) {
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
			}
			PoolManager.Pools[attachedPool].Despawn(transform);
			return true;
		}
		return false;
	}

	public void SpawnEndEffects(bool inGameField) {
		// inGameField is true when called from EndLife after a hit, and false when the lifespan
		// runs out.
		if(inGameField || alwaysSpawnEndEffects) {
			//spawn end effects
			foreach(Transform ef in spawnOnDeath) {
				PoolManager.Pools[spawnOnDeathPool].Spawn(ef, transform.position, Quaternion.identity);
			}
		}
	}

	public void TriggerEnemyHitScripts(EnemyController sender) {
		if(triggerOnHitEnemy.Length > 0) {
			foreach(MonoBehaviour scr in triggerOnHitEnemy) {
				// Starts a coroutine named TriggerFromProjectile on each listed script, passing
				// the enemy that was hit.
				scr.StartCoroutine("TriggerFromProjectile", sender);
			}
		}
	}

	public void EndLife() {
		// Projectiles that are not one-hit ignore EndLife and keep flying.
		if(oneHitProjectile) {
			SpawnEndEffects (true);
			isAlive = false;
			if(DespawnOnExit() == false) {
					// A projectile that is not despawned is moved to y = -10000 with isAlive
					// false, so CheckExit does not run for it again.
					rigidbody.MovePosition(new Vector3(0, -10000f, 0));
			}
		}
	}

	public void Rebound() {
		// Keeps the position and reverses the yaw, plus a random whole number from -20 to 19. A
		// yaw of 30 becomes between 190 and 229.
		SetCoordinates(transform.position, transform.eulerAngles.y + 180f + Random.Range(-20,20));
		AddSpeedForce();
	}

	public bool actAsHitOnLeave = false;
}
