/*
 * Fires enemy projectiles from pooled prefabs. FireLoop, started on enable or by Trigger, waits an
 * optional start delay. It then starts a Fire coroutine after each per-volley delay until fired
 * reaches fireLimit. Fire spawns one projectile per spawn spot per repeat while the owning
 * controller has health and firing is allowed. Stop and Trigger share allowFire, and the
 * setRandomDelay drawn by FireLoop is reused in Fire's own start wait.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class EnemyFire : MonoBehaviour {
	
	
	
	/// <summary>
	/// Counts spawned projectiles and is checked before each volley, so it can be passed: with
	/// three spots at 98, one more volley gives 101.
	/// </summary>
	public int fireLimit = 99;
	
	public float startDelay;
	public float randomStartDelay;
	
	public float delayBetweenSpawnSpots;
	public float delayBetweenShots = 0.5f;
	public float delayBetweenShotsRandom;
	public float delayBetweenRepeatShots;
	
	public int repeatFire = 1;
	
	public bool triggerActivatesFireLoop;
	public MonoBehaviour[] triggerOnFire;

	public string triggerOnFireMethod = "Trigger";
	
	public bool triggerOnRepeatOnly;
	public bool fireOnEnable = true;
	
	public AudioController fireAudio;
	
	[System.Serializable]
	public class ProjectileSpawn {
		public Transform projectile;
		public Transform transformSpot;
		public Vector3 spawnSpotPosition;
		public float spawnSpotAngle;
		public bool setY;
		public Transform useForRotation;
	}
	
	public ProjectileSpawn[] spawnSpots;
	
	private float timeOffset;
	private float lastFireTime;
	
	private int fired;
	
	private float setRandomDelay;
	
	private Transform cachedTransform;
	
	
	// We get this instead, less fun on the inspector,
	// but better option in general so we can easily move around enemy configurations
	private EnemyController enemyController;
	
	/// <summary>
	/// When set, this is used instead of an EnemyController found on this object.
	/// </summary>
	public EnemyController forceEnemyController;
	
	private bool allowFire = true;
	
	private float useAngle;
	
	private float delayTime;
	
	void Awake () {
		cachedTransform = transform;

		if(!forceEnemyController) {
			enemyController = gameObject.GetComponent<EnemyController>();	
		}
		else {
			enemyController = forceEnemyController;	
		}
		
		if(enemyController == null) {
			Debug.LogError("ERROR, Could not find EnemyController on " + transform.name + "!");
			return;
		}
		
		
		// Each spot's prefab is registered with the level pool cache, but only when a
		// PoolsLevel-tagged object exists.
		foreach(ProjectileSpawn spawnSpot in spawnSpots) {
			
			GameObject lvlPoolObj = GameObject.FindGameObjectWithTag("PoolsLevel");
			if(lvlPoolObj) {
				PoolLevelCache cache = lvlPoolObj.GetComponent<PoolLevelCache>();
				cache.AddEnemyProjectileToPools(spawnSpot.projectile);
			}
		}
		
	}
	
	void OnDrawGizmos () {
		foreach(ProjectileSpawn spawnSpot in spawnSpots) {
			if(!spawnSpot.transformSpot) {
				
				// The editor line runs 30 units along forward, turned by the spot angle plus 180
				// degrees around Y.
				Quaternion q = Quaternion.Euler(0,spawnSpot.spawnSpotAngle+180,0);
				
				Vector3 f = transform.forward * 30;
				
				f = q * f;
				
				Gizmos.DrawLine(transform.position + spawnSpot.spawnSpotPosition, f + transform.position + spawnSpot.spawnSpotPosition);	
			}
		}
	}
	
	void OnEnable () {
		fired = 0;
		if(fireOnEnable) StartCoroutine(FireLoop());
	}
	
	/// <summary>
	/// After Stop, the first Trigger only re-enables firing and fires nothing.
	/// </summary>
	public void Trigger () {
		
		if(!allowFire) {
			allowFire = true;
			return;
		}
		
		if(!triggerActivatesFireLoop) StartCoroutine("Fire");
		else StartCoroutine(FireLoop());
	}
	
	Transform 	newInstance;
	
	public IEnumerator Fire () {
		// triggerOnFire scripts start once per Fire, or once per repeat when triggerOnRepeatOnly
		// is set.
		if(triggerOnFire.Length > 0 && !triggerOnRepeatOnly) {
			for(int a=0;a<triggerOnFire.Length;a++) {
				triggerOnFire[a].StartCoroutine(triggerOnFireMethod);
			}
		}
		
		// By default we add a delay to avoid 0 delay firing immediately when you turn the enemy on
		
		if(!fireOnEnable) yield return new WaitForSeconds(startDelay + setRandomDelay);
		
		for(int a=0;a<repeatFire;a++)
		{

			if(triggerOnFire.Length > 0 && triggerOnRepeatOnly) {
				for(int v=0;v<triggerOnFire.Length;v++) {
					triggerOnFire[v].StartCoroutine(triggerOnFireMethod);
				}
			}
			
			for(int i=0;i<spawnSpots.Length;i++)
			{
				
				// A dead or stopped enemy skips the spot and its delay.
				if(enemyController.currentHealth > 0 && allowFire)
				{
					
					if(spawnSpots[i].projectile == null) Debug.LogError("ERROR: COULD NOT FIND PROJECTILE ON " + transform.name);
					
					newInstance = PoolManager.Pools["ProjectilesEnemy"].Spawn(spawnSpots[i].projectile);

					if(newInstance) {
					
						ProjectileEnemyController newProjectile = newInstance.GetComponent<ProjectileEnemyController>();
				
						if(fireAudio) {
							fireAudio.Play();
						}
						
						if(newProjectile != null)
						{
							
							useAngle = 0;
							
							// useForRotation's X angle wins over spawnSpotAngle; spots with a
							// transformSpot ignore both and use that transform's Y angle.
							if(spawnSpots[i].useForRotation == null) useAngle = spawnSpots[i].spawnSpotAngle;
							else useAngle = spawnSpots[i].useForRotation.eulerAngles.x;
							
							
							if(spawnSpots[i].transformSpot == null) {
								
								//Spawn with base rotation
								if(enemyController && spawnSpots[i] != null && newProjectile != null)
								{
									// The spawn position is this object's position minus the spot
									// offset.
									newProjectile.Fire(cachedTransform.position - spawnSpots[i].spawnSpotPosition, useAngle, enemyController);
								}
								else {
									if(!enemyController) Debug.LogError("No enemy controller on EnemyFire component under " + transform.name);
									else if(spawnSpots[i] == null) Debug.LogError("No spawn spot on EnemyFire component under " + transform.name);
									else if(newProjectile == null) Debug.LogError("No projectile on EnemyFire component under " + transform.name);
								}
							}
							else {
								//Spawn with transform spot
								if(spawnSpots[i].setY) {
									newProjectile.Fire(new Vector3(spawnSpots[i].transformSpot.position.x,spawnSpots[i].transformSpot.position.y,spawnSpots[i].transformSpot.position.z), spawnSpots[i].transformSpot.eulerAngles.y, enemyController);
								}
								else {
									// Y is flattened to 0 unless setY is set.
									newProjectile.Fire(new Vector3(spawnSpots[i].transformSpot.position.x,0,spawnSpots[i].transformSpot.position.z), spawnSpots[i].transformSpot.eulerAngles.y, enemyController);
								}
							}
						}
						
						fired += 1;
					}
		
					yield return new WaitForSeconds(delayBetweenSpawnSpots);
				}
			
			}
			
			// The pause between repeats only applies when repeatFire is above 1.
			if(repeatFire > 1) {
				yield return new WaitForSeconds(delayBetweenRepeatShots);
			}
			
		}
		
	}
	
	
	
	/// <summary>
	/// setRandomDelay is drawn from 0 up to randomStartDelay; when randomStartDelay is zero, the
	/// previous value stays.
	/// </summary>
	IEnumerator FireLoop () {
		
		if(randomStartDelay != 0) {
			setRandomDelay = Random.Range(0, randomStartDelay);
		}
		
		if(startDelay != 0)
			yield return new WaitForSeconds(startDelay + setRandomDelay);
		
		while(true) {
			if(fired < fireLimit)
			{
				
				delayTime = delayBetweenShots;
				
				if(delayBetweenShotsRandom != 0) {
					delayTime += Random.Range(0,delayBetweenShotsRandom);
				}
				
				yield return new WaitForSeconds(delayTime);
				
				// Fire is not awaited, so volleys overlap when delayTime is shorter than one Fire.
				StartCoroutine(Fire());
			}
			else break;
		}

	}
	
	/// <summary>
	/// Also halts spawning in Fire calls already running.
	/// </summary>
	public void Stop () {
		allowFire = false;
	}
}
