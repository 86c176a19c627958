/*
 * Runs a multi-phase boss as a state machine. IonCannonFunctions polls currentState once a second
 * and starts each phase's coroutines, while ActivateFrontGuns and ActivateCylinder advance
 * currentState themselves when their phase ends. Private flags such as frontGunsActive and
 * approachingCylinder stop a branch from starting its coroutines again on the next poll. Trigger
 * must be called once to start the fight and a second time to begin the death sequence.
 */
using UnityEngine;

using System.Collections;

public class LevelBossIonCannon : MonoBehaviour {

	public enum BossStates {
		Intro,
		FirstCylinder,
		BlastersActive,
		SecondCylinder,
		End,
		Defeated
	}

	public BossStates currentState;

	public EnemyIonCannonGun[] frontGuns;
	public EnemyIonCannonCylinderWeapon[] frontCylinderWeapons;
	public EnemyIonCannonCylinderWeapon[] backCylinderWeapons;
	public int aliveGuns;
	public ParticleSystem[] ionBlastParticles;
	public Animation[] ionBlastAnimationMesh;
	public ParticleSystem firstCylinderFire;
	public Transform frontSection;
	public Transform backSection;

	public AudioController audioFire;
	public AudioController audioCylinder;

	public Renderer[] firstCylinderActivateOnDeath;
	public Renderer[] firstCylinderDectivateOnDeath;
	public Renderer[] secondCylinderActivateOnDeath;
	public Renderer[] secondCylinderDectivateOnDeath;

	public MonoBehaviour[] triggerOnIonFire;
	public string triggerOnIonFireMethod = "Trigger";
	public MonoBehaviour[] triggerOnFirstCylinderDeath;
	public string triggerOnFirstCylinderDeathMethod = "Trigger";
	public MonoBehaviour[] triggerOnSecondCylinderDeath;
	public string triggerOnSecondCylinderDeathMethod = "Trigger";

	public CameraShake fireShake;

	private bool bossActive = false;
	private bool cannonActivated = false;
	private bool frontGunsActive = false;
	private bool approachingCylinder = false;
	private bool firstCylinderActivated = false;
	private bool secondCylinderActivated = false;
	public GameObject ionBlast;

	private float cylinderMoveSpeed = 1.6f;
	public GameObject cylinder;

	private bool dead = false;

	void Awake () {
		aliveGuns = frontGuns.Length;
	}

	/// <summary>
	/// Fires the ion blast repeatedly until cannonActivated is cleared or the boss dies. Phase 1
	/// waits 5 s between shots and other phases wait 3 s, and each shot keeps ionBlast active for 3
	/// s, so a phase 1 cycle lasts 8 s.
	/// </summary>
	public IEnumerator FireCannon(int phase) {
		cannonActivated = true;
		while(cannonActivated && !dead) {
			if(phase == 1) {
				yield return new WaitForSeconds(5f);
			} else {
				yield return new WaitForSeconds(3f);
			}

			// Re-checked after the wait so that clearing cannonActivated, as the SecondCylinder
			// branch does, cancels the pending shot instead of letting one more fire.
			if(cannonActivated) {
				audioFire.Play();

				fireShake.StartCoroutine("Trigger");

				foreach(MonoBehaviour script in triggerOnIonFire) {
					script.StartCoroutine(triggerOnIonFireMethod);
				}

				foreach(ParticleSystem part in ionBlastParticles) {
					part.Play();
				}

				ionBlast.SetActive(true);

				foreach(Animation animation in ionBlastAnimationMesh) {
					animation.Stop();
					animation.Play("fire");
				}

				yield return new WaitForSeconds(3f);

				ionBlast.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The first call only marks the boss active, so the state loop starts acting. Every later call
	/// sets dead, which ends FireCannon and the FixedUpdate movement, and starts IonCannonDeath.
	/// </summary>
	public void Trigger() {

		if(!bossActive) {
			bossActive = true;
		} else {
			dead = true;

			foreach(Animation animation in ionBlastAnimationMesh) {
				animation.Stop();
			}

			StartCoroutine("IonCannonDeath");
		}
	}

	public Animation glideCamera;
	public PoolSpawn dropLoot;
	public LevelEnd levelEndFunction;
	public Transform zGoalPosition1;
	public LevelSetCameraGoal cameraTrigger;
	public GameObject endExplosionGeo;

	/// <summary>
	/// Death sequence: a short white flash and a music fade, then after 2.2 s a 2 s flash, and 0.9
	/// s later the camera defeat animation, the camera goal trigger and the end explosion.
	/// </summary>
	public IEnumerator IonCannonDeath() {
		Global.whiteFlash.StartCoroutine("TimedFlash", 0.2f);

		Global.currentMusic.FadeVolumeDown(1.5f);

		yield return new WaitForSeconds(2.2f);

		Global.whiteFlash.StartCoroutine("TimedFlash", 2f);

		yield return new WaitForSeconds(0.9f);

		// Move camera forward
		glideCamera.animation.Stop();
		glideCamera.animation.Play("bossDefeat");

		cameraTrigger.Trigger ();

		endExplosionGeo.SetActive(true);
	}

	void FixedUpdate() {
		if(!dead) {
			if(firstCylinderActivated) {
				// Lerp eases z toward 202 by a share of the remaining gap each step. At a 0.02 s
				// physics step that share is 3.2%, so starting from 142.5 the first step moves
				// about 1.9 units.
				frontSection.localPosition = new Vector3(frontSection.localPosition.x, frontSection.localPosition.y, Mathf.Lerp(frontSection.localPosition.z, 202f, cylinderMoveSpeed * Time.deltaTime));
			} else {
				frontSection.localPosition = new Vector3(frontSection.localPosition.x, frontSection.localPosition.y, Mathf.Lerp(frontSection.localPosition.z, 142.5f, cylinderMoveSpeed * Time.deltaTime));
			}
		}
	}

	void Start() {
		StartCoroutine(IonCannonFunctions());
	}

	private IEnumerator IonCannonFunctions() {
		while(true) {

			if(bossActive) {
				// Intro: brings the front guns online; ActivateFrontGuns(1) moves the state to
				// FirstCylinder 7 s after the last gun.
				if(currentState == BossStates.Intro && !frontGunsActive) {
					StartCoroutine(ActivateFrontGuns(1));
					frontGunsActive = true;
				} 
				else if(currentState == BossStates.FirstCylinder && !approachingCylinder) {
					
					if(!approachingCylinder) {
						approachingCylinder = true;
					}

					if(frontGunsActive) {
						frontGunsActive = false;
					}

					foreach(EnemyIonCannonGun fg in frontGuns) {
						fg.gunsActive = false;
					}

					// Slows the player zone and pushes its z goal 150 units past zGoalPosition1
					// while the first cylinder is fought.
					Global.playerZoneController.goalSpeed = 0.2f;
					Global.playerZoneController.zGoal = zGoalPosition1.position.z + 150f;

					StartCoroutine(ActivateCylinder(1));
				}
				else if(currentState == BossStates.BlastersActive && !frontGunsActive) {

					// ActivateCylinder(1) sets BlastersActive; this branch pulls the zone back to
					// zGoalPosition1 and runs the second gun phase alongside the 5 s cannon.
					cylinder.SetActive(false);

					if(approachingCylinder) {
						approachingCylinder = false;
					}

					if(!frontGunsActive) {
						frontGunsActive = true;
					}

					Global.playerZoneController.zGoal = zGoalPosition1.position.z;
					Global.playerZoneController.goalSpeed = 0.4f;

					StartCoroutine(ActivateFrontGuns(2));
					StartCoroutine(FireCannon(1));

				}
				else if(currentState == BossStates.SecondCylinder && !approachingCylinder) {

					if(cannonActivated) {
						cannonActivated = false;
					}

					if(!approachingCylinder) {
						approachingCylinder = true;
					}

					if(frontGunsActive) {
						frontGunsActive = false;
					}

					Global.playerZoneController.goalSpeed = 0.2f;

					StartCoroutine(ActivateCylinder(2));
				}
				else if(currentState == BossStates.End && approachingCylinder) {

					// End, reached from ActivateCylinder(2): flips each front gun's rotation
					// vector, re-enables the sphere collider and restarts the cannon at the faster
					// 3 s interval. The approachingCylinder guard makes this run once.
					foreach(EnemyIonCannonGun fg in frontGuns) {
						fg.GetComponent<CommonRotate>().rotationVector = new Vector3(0f,0f,180f);
					}

					approachingCylinder = false;
					Global.playerZoneController.goalSpeed = 0.4f;
					GetComponent<SphereCollider>().enabled = true;
					StartCoroutine(FireCannon(2));
				}
			}

			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Runs one cylinder phase. After 2 s it picks the front or back weapon set and enables each
	/// weapon 0.2 s apart, then checks every frame until fewer than 4 weapons have health above
	/// zero. It then hides the weapons, swaps the listed renderers, starts the death triggers and
	/// sets the next state.
	/// </summary>
	public IEnumerator ActivateCylinder(int phase) {

		audioCylinder.Play();

		yield return new WaitForSeconds(2f);

		// Delay for antici...
		EnemyIonCannonCylinderWeapon[] cylinderWeapons = new EnemyIonCannonCylinderWeapon[0];

		if(phase == 1) {
			cylinderWeapons = frontCylinderWeapons;

			firstCylinderActivated = true;

			cylinder.SetActive(true);

			yield return new WaitForSeconds(0.25f);
		} else {
			cylinderWeapons = backCylinderWeapons;

			secondCylinderActivated = true;

			yield return new WaitForSeconds(2.5f);
		}

		// Local component moving
		foreach(EnemyIonCannonCylinderWeapon weapon in cylinderWeapons) {
			weapon.gameObject.SetActive(true);
			weapon.enemyAlive = true;
			yield return new WaitForSeconds(0.2f);
		}

		// Wait for the cylinder to die...
		while(true) {
			int liveWeapons = 0;

			foreach(EnemyIonCannonCylinderWeapon weapon in cylinderWeapons) {
				if(weapon.controller.currentHealth > 0f) {
					liveWeapons++;
				}
			}

			// With 6 weapons, the phase ends once 3 are destroyed; a set of fewer than 4 weapons
			// ends on the first check.
			if(liveWeapons < 4) {
				break;
			}

			yield return null;
		}

		// Disable the weapons!
		foreach(EnemyIonCannonCylinderWeapon weapon in cylinderWeapons) {
			weapon.gameObject.SetActive(false);
		}

		if(phase == 1) {

			foreach(Renderer rend in firstCylinderActivateOnDeath) {
				rend.enabled = true;
			}

			foreach(Renderer rend in firstCylinderDectivateOnDeath) {
				rend.enabled = false;
			}

			foreach(MonoBehaviour script in triggerOnFirstCylinderDeath) {
				script.StartCoroutine(triggerOnFirstCylinderDeathMethod);
			}

			// Update the shield
			firstCylinderActivated = false;

			// CYLINDER 1 DEAD
			firstCylinderFire.Play();

			currentState = BossStates.BlastersActive;
		} else {

			foreach(Renderer rend in secondCylinderActivateOnDeath) {
				rend.enabled = true;
			}

			foreach(Renderer rend in secondCylinderDectivateOnDeath) {
				rend.enabled = false;
			}

			foreach(MonoBehaviour script in triggerOnSecondCylinderDeath) {
				script.StartCoroutine(triggerOnSecondCylinderDeathMethod);
			}

			secondCylinderActivated = false;
			currentState = BossStates.End;
		}
	}

	/// <summary>
	/// Enables the front guns 0.1 s apart after 2 s. Phase 1 then waits 7 s and moves to
	/// FirstCylinder. Phase 2 waits for aliveGuns to reach 5 or fewer, then destroys each front gun
	/// 0.2 s apart, stops the cannon and damages the object named enemyIonCannon.
	/// </summary>
	public IEnumerator ActivateFrontGuns(int phase) {

		yield return new WaitForSeconds(2f);

		foreach(EnemyIonCannonGun frontGun in frontGuns) {
			frontGun.gunsActive = true;
			yield return new WaitForSeconds(0.1f);
		}

		if(phase == 1) {
		
			yield return new WaitForSeconds(7f);
		
			currentState = BossStates.FirstCylinder;

		} else if(phase == 2) {
		
			// Wait until only 5 alive...
			while(aliveGuns > 5) {
				yield return new WaitForSeconds(1f);
			}

			foreach(EnemyIonCannonGun frontGun in frontGuns) {
				frontGun.gameObject.GetComponent<EnemyController>().Damage(100000f, gameObject);
				yield return new WaitForSeconds(0.2f);
			}

			cannonActivated = false;

			ionBlast.SetActive(false);

			GameObject.Find("enemyIonCannon").GetComponent<EnemyController>().Damage(100000f, gameObject);
		}
	}
}
