/*
 * Runs a pooled enemy projectile that moves by translation in FixedUpdate. Three things can shape
 * its flight: drag that slows it toward a stop, homing toward the player or the glide-space
 * vector, and arming only after a set distance. Fire resets the per-shot state. While isActive is
 * true, FixedUpdate runs tracking and then movement. Once isActive turns false, the next step runs
 * the death branch once: it empties trails, plays effects and despawns after despawnDelayTime.
 * CheckEndLifespan ends the shot past maxDistance, and also removes inactive shots whose sender is
 * no longer active.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
public class ProjectileEnemyController : MonoBehaviour {

			public float damage = 0.7f;
			public float speed = 300f;
			public float maxDistance = 300f;
			public float projectileDrag;
			public float projectileDragRandom;
			public bool trackGlideSpaceVector;
			public float trackAmount;
			public float trackStopDistance;
			public bool doFall = true;
			public bool playDeathEffectsOnLifespanEnd = true;
			public string postScriptsMethod = "Trigger";
			public ParticleSystem trackDisplay;
			public GameObject[] trackDisplayObjects;
			public float trackAfterDistance;
			public float spread;
			public MonoBehaviour[] postScripts;
			public string deathEffectPool = "Effects";
			public Transform deathEffect;
			public ParticleSystem deathParticle;
			public float despawnDelayTime;

			
			private float distanceTravelled;
			[HideInInspector]
			public bool isActive = false;
			private float appliedDrag = 1f;
			public MeshRenderer meshRenderer;
			private Transform cachedTransform;
			private Transform cachedPlayer;
			private Vector3 forwardSpeed;
			private EnemyController currentController;
			private CommonTrailManage trailManager;
			private float desiredDrag;
			private float spreadRange;
			private float offcourseAmount;
			private bool falling = false;
			private float lastPlayerX;
			public float damageAfterDistanceTravelled;
			[HideInInspector]
			public bool canDamage = false;
			private bool deathCalled = false;
			private Vector3 trackingVector;
			
			private void Awake() {
				cachedTransform = transform;
				// forwardSpeed is cached here, so changing speed later does not change movement,
				// though distanceTravelled still reads speed on each step.
				forwardSpeed = Vector3.forward * speed;
				trailManager = GetComponent<CommonTrailManage>();

				// If no player ship exists at Awake, cachedPlayer stays null and non-glide-space
				// tracking aims at the origin.
				if(Global.playerShip) {
						cachedPlayer = Global.playerShip.transform;
				}
			}
			
			public void Fire(Vector3 spawnPosition, float spawnRotation, EnemyController sender) {
					isActive = true;
					falling = false;
					deathCalled = false;
					appliedDrag = 1f;
					// The drag rate is drawn once per shot. projectileDrag 0.5 with
					// projectileDragRandom 0.1 gives 0.4 to 0.6 per second.
					desiredDrag = projectileDrag + Random.Range(-projectileDragRandom, projectileDragRandom);

					if(trackDisplayObjects.Length > 0) {
						foreach(GameObject obj in trackDisplayObjects) {
							obj.SetActive(true);
						}
					}

					// With a non-zero damageAfterDistanceTravelled, the shot stays harmless until
					// MoveProjectile finds the distance exceeded.
					if(damageAfterDistanceTravelled != 0) {
						canDamage = false;
					} else if(canDamage == false) {
						canDamage = true;
					}
					if(meshRenderer) {
						meshRenderer.enabled = true;
					}
					if(distanceTravelled != 0) {
						distanceTravelled = 0.0f;
					}

					// A null sender keeps the controller from the previous shot.
					if(sender != null && currentController != sender) {
						currentController = sender;
					}
					spreadRange = 0f;
					if(spread != 0) {
							spreadRange = Random.Range(-spread, spread);
					}
					cachedTransform.position = spawnPosition;
					// Only yaw is set, so pitch and roll start at zero.
					cachedTransform.eulerAngles = new Vector3(0,spawnRotation + spreadRange,0);
					
					if(trackDisplay) {
							trackDisplay.Play();
					}
			}
			
			IEnumerator Fall() {
				// Falling begins after a 0.4-second wait and lasts as long as the shot stays
				// active.
				yield return new WaitForSeconds(0.4f);
				while(isActive) {
						// The random wobble grows by 50 degrees per second while it is below 50,
						// so it settles near 50.
						if(offcourseAmount < 50f) {
								offcourseAmount += 50f * Time.deltaTime;
						}
						// Pitch eases toward 90 degrees, tipping the nose down. Yaw and roll
						// jitter randomly by up to offcourseAmount.
						transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, 90f, 1f*Time.deltaTime), transform.eulerAngles.y + Random.Range(-offcourseAmount,offcourseAmount), transform.eulerAngles.z + Random.Range(-offcourseAmount,offcourseAmount));
						yield return null;
				}
			}
			
			private void OnEnable() {
				deathCalled = false;
				if(Global.playerShip) {
					lastPlayerX = Global.playerShip.transform.position.x;
				}
			}
			
			private void MoveProjectile() {
					// appliedDrag is a speed multiplier that starts at 1 and falls toward 0.
					if(appliedDrag == 1) {
							cachedTransform.Translate(forwardSpeed * Time.deltaTime);
					} else {
							cachedTransform.Translate(forwardSpeed * appliedDrag * Time.deltaTime);
					}

					if(projectileDrag != 0f && appliedDrag > 0f) {
							// With desiredDrag 0.5 and a 0.02 step, the multiplier loses 0.01 per
							// step and reaches 0 after 1 second. Below it is clamped at 0.
							appliedDrag -= desiredDrag * Time.deltaTime;
					}
					if(appliedDrag < 0) {
							appliedDrag = 0f;
					}
					// Distance is counted at full speed, whatever the drag, so the lifespan is
					// time-based. maxDistance 300 at speed 300 ends the shot after 1 second.
					distanceTravelled += speed * Time.deltaTime;
					if(canDamage == false && distanceTravelled > damageAfterDistanceTravelled) {
						canDamage = true;
					}
			}
			
			private void FixedUpdate() {
				if(isActive) {
						ProcessTracking();

						MoveProjectile();
				} else if(deathCalled == false) {
						deathCalled = true;
						if(trailManager) {
							trailManager.EmptyTrails();
						}
						PlayDeathEffects();
						PoolManager.Pools["ProjectilesEnemy"].Despawn(transform, despawnDelayTime);
				}
				// Runs on every step, whether the shot is active or not.
				CheckEndLifespan();
			}

			private void ProcessTracking() {
				// Tracking starts only past trackAfterDistance. At speed 300 with
				// trackAfterDistance 150, it starts after about 0.5 seconds.
				if(trackAmount != 0 && distanceTravelled > trackAfterDistance) {
					trackingVector = Vector3.zero;
					if(trackGlideSpaceVector == true) {
						trackingVector = Global.playerGlideSpaceVector;
					} else if(cachedPlayer) {
						trackingVector = cachedPlayer.position;
					}

					if(falling == false) {
						if(trackStopDistance != 0) {
							//distance to zero side projected
							if((transform.position - trackingVector).sqrMagnitude < trackStopDistance*5f) {
								ProcessStartFall();
							} else {
								// Aims at a point 50 units beyond the target along world z.
								Quaternion lookRot = Quaternion.LookRotation((trackingVector + new Vector3(0,0,50f)) - cachedTransform.position);
								cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, lookRot, Time.deltaTime * trackAmount);
							}
						} else {
							Quaternion lookRot = Quaternion.LookRotation((trackingVector + new Vector3(0,0,50f)) - cachedTransform.position);
							cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, lookRot, Time.deltaTime * trackAmount);
						}
					}

					// Glide-space hits are still checked after falling begins.
					if(trackGlideSpaceVector == true) {
						DetectCollisionFromGlideSpace(transform.position, trackingVector);
					}
				}
			}

			private void ProcessStartFall() {
				// Once falling is set, steering stops for the rest of this life. Only Fire clears
				// it.
				falling = true;
				if(doFall) {
					StartCoroutine (Fall());
				}
				if(trackDisplay != null) {
					trackDisplay.Stop();
				}
				if(trackDisplayObjects.Length > 0) {
						foreach(GameObject obj in trackDisplayObjects) {
								obj.SetActive(false);
						}
				}
			}

			private void CheckEndLifespan() {
				if(isActive && distanceTravelled > maxDistance) {
					if(isActive) {
						isActive = false;
					}
					if(playDeathEffectsOnLifespanEnd == true) {
						PlayDeathEffects();
					}
					foreach(MonoBehaviour scr in postScripts) {
						// Each post script gets the coroutine named by postScriptsMethod, started
						// by name.
						scr.StartCoroutine(postScriptsMethod);
					}
				} else if(gameObject.activeSelf && currentController && !isActive && !currentController.enemyActive) {
						PlayDeathEffects();
						PoolManager.Pools["ProjectilesEnemy"].Despawn(cachedTransform, despawnDelayTime);
						currentController = null;
				}
			}

			private void PlayDeathEffects() {
				// Does nothing when playDeathEffectsOnLifespanEnd is false, for every caller.
				// Deactivate goes to ForcePlayDeathEffects directly to bypass this.
				if(playDeathEffectsOnLifespanEnd) {
					if(meshRenderer) {
						meshRenderer.enabled = false;
					}
					if(deathParticle) {
						deathParticle.Play(true);
					}
					
					ForcePlayDeathEffects();
				}
			}

			private void ForcePlayDeathEffects() {
				if(deathEffect != null) {
					// Glide-space shots place their effect at the player ship instead of at the
					// projectile.
					if(!trackGlideSpaceVector){
						PoolManager.Pools[deathEffectPool].Spawn(deathEffect, transform.position, Quaternion.identity);
					} else {
						PoolManager.Pools[deathEffectPool].Spawn(deathEffect, Global.playerShip.transform.position, Quaternion.identity);
					}
				}
			}

			private void DetectCollisionFromGlideSpace(Vector3 transformVector, Vector3 playerVector) {
				// A hit counts within the square root of 3500, about 59.2 units.
				if((transformVector-playerVector).sqrMagnitude < 3500f){ 
					isActive = false;
					Global.playerShip.DamageShip(damage);
					PlayDeathEffects();
					PoolManager.Pools["ProjectilesEnemy"].Despawn(transform, despawnDelayTime);
				}
			}

			public void Deactivate() {
				// Spawns deathEffect whatever the flag. The next FixedUpdate then runs the death
				// branch.
				isActive = false;
				ForcePlayDeathEffects();
			}
}
