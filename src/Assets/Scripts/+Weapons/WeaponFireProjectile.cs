using UnityEngine;
using PathologicalGames;
using System.Collections;

[RequireComponent (typeof(WeaponController))]
public class WeaponFireProjectile : MonoBehaviour {
	[System.Serializable]
	public class ProjectileSpawn {
		public Transform projectile;
		public Vector3 spawnSpotPosition;
		public float spawnSpotAngle;

		public int poolAmount = 20;

		public ProjectileController[] spawnedProjectiles = new ProjectileController[0];
	}

	// projectiles
	public ProjectileSpawn[] spawnSpots;
	public float delayBetweenSpawnSpots;
	public float fireRate;
	
	// change firing angle to match direction of movement
	public bool changeDirectionOnVelocity;
	
	// swift
	public bool swiftProjectile;
	
	// audio
	public AudioController audioFire;
	public AudioController audioExtremeFire;
	
	private bool firingActivated;
	private int firingLoop;

	public bool useProjectileCache = true;

	void Start () {
		// Set up pool
		foreach (var spawn in spawnSpots) {
			// Spots with poolAmount 0 or no projectile get no pool of their own.
			if (spawn.poolAmount == 0) continue;
			if (!spawn.projectile) continue;
			// setup a pool for the projectile
			PrefabPool pool = new PrefabPool(spawn.projectile);
			
			// Preload Instances
			pool.preloadAmount = spawn.poolAmount;
			pool.limitAmount = spawn.poolAmount;
			
			// Tweak settings
			pool.cullDespawned = false;	// instances will stay in memory
			pool.cullAbove = 40;		// only when more than this # are in memory
			pool.cullDelay = 5;			// every 5 seconds
			
			// Tweak Limit settings
			pool.limitFIFO = true;     	// first in, first out, just like the line at the movie theatre
			pool._logMessages = false;   // more detailed logging messages.
			pool.limitInstances = true; // limit ON!
			

			Debug.Log(pool);
			// A pool named "Projectiles" must already exist.
			PoolManager.Pools["Projectiles"].CreatePrefabPool(pool);
		}
	}

	// gun comparison functions

	public float ReturnFirerateRating () {
		// Example: fireRate 0.1, two spots and delay 0.05 give ((0.2*2) - (0.05*2)) * 0.8 = 0.24.
		// A fireRate of 0.3 or more with no delay rates 0.
		var fireRating = (((0.3f-fireRate) * spawnSpots.Length) - (delayBetweenSpawnSpots * spawnSpots.Length)) * 0.8f;
		if (fireRating < 0) fireRating = 0;
		return fireRating;
	}

	public float ReturnDamageRating () {
		// Reads only the first spot, which must have a projectile with a ProjectileController.
		// Damage 30 rates 10.
		return spawnSpots[0].projectile.GetComponent<ProjectileController>().damage / 3f;
	}

	private void AddProjectileToCache(ProjectileController p, ProjectileSpawn spawn)
	{
		// Grows by one slot per call by copying the array. This only happens when no idle cached
		// projectile was found.
		System.Array.Resize(ref spawn.spawnedProjectiles, spawn.spawnedProjectiles.Length+1);
		spawn.spawnedProjectiles[spawn.spawnedProjectiles.Length-1] = p;
	}
	
	private void ShootProjectile (Transform projectile, bool addToCache, ProjectileSpawn spawn) {
		ProjectileController holder = null;

		// look for a deactivate pool instance to reactivate
		if (addToCache)
		{
			// Reuses the first cached projectile that is no longer alive before spawning from the
			// pool.
			foreach (var p in spawn.spawnedProjectiles)
			{
				if (p.isAlive == false) {
					holder = p;
					break;
				}
			}
		}
		

		// if no deactivated instance was available, create one
		if (holder == null) {
			holder = PoolManager.Pools["Projectiles"].Spawn(projectile, transform.position, Quaternion.identity).GetComponent<ProjectileController>();
			if (addToCache) {
				AddProjectileToCache(holder, spawn);
			}
		}

		// activate the instance
		holder.Fire(transform.position + spawn.spawnSpotPosition, spawn.spawnSpotAngle);
		
		if (swiftProjectile) {
			if (Global.lastEnemySpawn && Global.lastEnemySpawn.enemyActive) {
				// Swift projectiles need a ProjectileSwiftTrack. They track the latest enemy only
				// while it is active.
				holder.GetComponent<ProjectileSwiftTrack>().ConfigureCurve(Vector3.zero, Global.lastEnemySpawn.transform);
			}else{
				holder.GetComponent<ProjectileSwiftTrack>().ConfigureCurve(Vector3.zero, null);
			}
		}
	}
	
	IEnumerator StartFiringLoop() {
		// Each start takes a new number, so an older loop stops at its next check when the weapon
		// is restarted quickly.
		int loop = ++firingLoop;
		while(firingActivated && loop == firingLoop) {
			foreach (var spawn in spawnSpots) {
				if (spawn.projectile != null) {
					ShootProjectile(spawn.projectile, useProjectileCache, spawn);
					// One cycle takes one delay per spot with a projectile, plus fireRate. Empty
					// spots add no delay.
					yield return new WaitForSeconds(delayBetweenSpawnSpots);
				}
			}

			yield return new WaitForSeconds(fireRate);
		}
	}

	void FixedUpdate () {
		// some projectiles alter firing direction based on velocity
		if (Global.playerShip && changeDirectionOnVelocity && Global.playerShip.moveVelocity.magnitude > 0.1f) {
			// The expression reduces to moveVelocity. The ship moves opposite to it because Move
			// subtracts it, hence the 180 offset. Below the 0.1 threshold the last angle is kept.
			var angleOfBearing = Quaternion.LookRotation((transform.position + Global.playerShip.moveVelocity - transform.position).normalized);
			
			Debug.DrawLine(transform.position, transform.position + Global.playerShip.moveVelocity, Color.green);
			
			for (var i = 0; i < spawnSpots.Length; i++) {
				spawnSpots[i].spawnSpotAngle = angleOfBearing.eulerAngles.y - 180;
			}
		}
	}
		
	// weapon controller 
	public void SetState (bool state) {
		if (state) {
			// enable weapon
			firingActivated = true;
			StartCoroutine(StartFiringLoop());

			audioFire.Play();
			audioExtremeFire.Play ();
		}else{
			// disable weapon
			firingActivated = false;
			audioFire.Stop();
		}
	}
}
