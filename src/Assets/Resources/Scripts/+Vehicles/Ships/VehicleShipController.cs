/*
 * Drives the player's ship. Update lets the ship follow the zone's drift and can project the ship
 * into glide space. FixedUpdate steers toward Global.touchGoal, tilts the ship, raises or clears
 * the low-health alarm and heals while shields are up. Damage arrives through OnTriggerStay into
 * DamageShip, which scales it by skill and flashes the hull; once health drops below 1 it calls
 * ShutdownShip and then KillPlayer. KillPlayer runs PlayerDeathSequence and LerpCashDown side by
 * side, and the latter either ends the game or respawns through LevelStart with two seconds of
 * invincibility. Starting the firing loop drops the shields, stopping it below 95 health raises
 * them, and full health while shielded restarts firing and may release a shockwave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleShipController : MonoBehaviour {
	// move variables
	public float startHealth = 100;

	/// <summary>
	/// Zone drift in units per second; MoveZone adds it to touchGoal and, when allowed, to the
	/// parent's position, so the ship follows its own target.
	/// </summary>
	[HideInInspector] public Vector3 velocity;
	/// <summary>
	/// Last per-step move from Move, which subtracts it from the position, so it points from the
	/// touch goal toward the ship; projectile weapons read it to aim.
	/// </summary>
	public Vector3 moveVelocity;
	/// <summary>
	/// Scales both the steering speed and the tilt.
	/// </summary>
	public float moveMultiplier = 1;

	// death variables
	public string triggerOnDeathMethod = "Trigger";

	public ParticleSystem[] repairEmitters;
	public GameObject[] repairObjects;
	/// <summary>
	/// KillPlayer starts a coroutine named by triggerOnDeathMethod on each of these.
	/// </summary>
	public MonoBehaviour[] triggerOnDeath;

	[System.Serializable]
	public class Weapons {
		public WeaponController primaryWeapon;
		public WeaponController supportWeapon;
		public WeaponSecondaryController secondaryWeapon;
	}
	public Weapons weapons;

	[System.Serializable]
	public class CameraAttachment {
		public Vector3 positionOffset = new Vector3(0.0f, 150.0f, 7.33f);
		public Vector3 rotationOffset = new Vector3(66.0f, 0.0f, 0.0f);
		public Vector3 influence = new Vector3(0.37f, 1.0f, 0.1f);
	}
	public CameraAttachment cameraAttachment;
	
	[System.Serializable]
	public class Effects {
		public Renderer[] surfaceMaterials;
		/// <summary>
		/// Index i picks which material slot of renderer i gets the _Shield flash, so this array
		/// must be at least as long as surfaceMaterials.
		/// </summary>
		public int[] surfaceMaterialsId;

		public ParticleSystem[] damageEmitters;
	}
	public Effects effects;

	[System.Serializable]
	public class Audio {
		public AudioController damageAlarmController;
		public AudioController impactEmitter;
	}
	public Audio audio;

	/// <summary>
	/// Time of the last impact sound and shake, used to throttle them to one per 0.1 seconds.
	/// </summary>
	private float lastUseTime;
	[HideInInspector] public float currentHealth;

	// alarm variables
	private bool damageAlarmActivated;
	private bool alarmStatus;

	// god mode variables
	public bool isInvincible = false;

	// death variables
	public AudioSource deathAudioSource;
	public ParticleSystem godModeFx;

	// shield variables
	private bool shieldsActivated;
	public Transform shieldShockwave;
	/// <summary>
	/// Missing health at the moment shields went up; it later sets the shockwave's size, screen
	/// shake and damage.
	/// </summary>
	private float shieldShockwaveStrength = 0;
	/// <summary>
	/// Components on shieldShockwave, looked up on first use and then kept.
	/// </summary>
	private CameraShake shaker;
	private WorldDamage damager;

	// firing variables
	private bool firingLoopActivated = false;

	/// <summary>
	/// Once true, later LevelStart calls leave the camera settings alone.
	/// </summary>
	private bool cameraAttached = false;

	void Awake () {
		// Other scripts reach the ship through Global.playerShip, so they need it after this
		// Awake.
		Global.playerShip = this;
	}

	void Update () {
		if (Global.playerTranslateToGlideSpace) {
			TranslateToGlideSpace();
		}

		// Runs even while the ship is inactive, so zone drift continues during death and respawn.
		MoveZone();
	}

	void FixedUpdate () {
		// Checked before the activity test so the alarm is still switched off when the ship is
		// inactive.
		CheckDamageAlarm();

		// if vehicle is live
		if (Global.playerActive) {
			if (Global.allowMovement) {
				// implement move
				Move();
				MoveTilt();
			}else{
				// With movement locked, the ship eases back to its zone's centre instead of
				// steering.
				LerpToZero();
			}

			HealOverTime();
		}

		
	}

	void Move () {
		// Each step covers a share of the gap to the goal: at x 10, goal x 0, multiplier 1 and a
		// 0.02 step, moveVelocity.x is 10*10*0.02 = 2 and x becomes 8. touchGoal.y serves as the
		// world z target.
		moveVelocity = new Vector3((transform.position.x - Global.touchGoal.x)*10.0f*moveMultiplier*Time.deltaTime,
		                           0.0f,
		                           (transform.position.z - Global.touchGoal.y)*10.0f*moveMultiplier*Time.deltaTime);

		transform.position -= moveVelocity;
	}

	void MoveTilt () {
		// Rolls the ship by an amount proportional to the sideways gap to the goal; the next
		// statement eases roll back toward 0, so the tilt fades as the ship arrives.
		transform.localEulerAngles += new Vector3(0.0f,
		                                          0.0f,
		                                          (transform.position.x - Global.touchGoal.x)*50.0f*moveMultiplier*Time.deltaTime);
		
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
		                                         transform.localEulerAngles.y,
		                                         Mathf.LerpAngle(transform.localEulerAngles.z, 0, 15.0f*Time.deltaTime));

		// The camera rolls the opposite way at a fiftieth of the ship's rate.
		Global.cameraAttach.transform.localEulerAngles -= new Vector3(0.0f,
		                                              0.0f,
		                                              (transform.position.x - Global.touchGoal.x)*1.0f*Time.deltaTime);
	}

	void MoveZone () {
		if (Global.levelController) {
			// Past z -30 the zone stops drifting unless the level overrides its limit.
			if (Global.playerZone.position.z < -30.0f && !Global.levelController.levelLimitOverride) {
				velocity = Vector3.zero;
			}
		}

		if (velocity != Vector3.zero) {
			Global.touchGoal += new Vector2(velocity.x, velocity.z) * Time.deltaTime;

			// The parent only moves while the zone controller has no z goal, but touchGoal moves
			// either way.
			if (Global.playerZoneController.zGoal == 0.0f) {
				transform.parent.localPosition += velocity * Time.deltaTime;
			}
		}
	}

	void LerpToZero () {
		transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, 0.0f, 3.0f*Time.deltaTime),
		                                      Mathf.Lerp(transform.localPosition.y, 0.0f, 3.0f*Time.deltaTime),
		                                      Mathf.Lerp(transform.localPosition.z, 0.0f, 3.0f*Time.deltaTime));
	}

	void DamageAudioShake() {
		// Several hits within 0.1 seconds give one sound and one shake, while the hull flash still
		// runs for each hit.
		if (Time.time > lastUseTime + 0.1f) {
			lastUseTime = Time.time;

			audio.impactEmitter.Play();
			Global.cameraAttach.shakeDensity = 10.0f;
		}
	}

	IEnumerator DisplayDamageEffects() {
		DamageAudioShake();

		foreach (ParticleSystem p in effects.damageEmitters) {
			p.Play();
		}

		for (int i = 0; i < effects.surfaceMaterials.Length; i++)
			effects.surfaceMaterials[i].materials[effects.surfaceMaterialsId[i]].SetFloat("_Shield",5.0f);

		yield return new WaitForSeconds(0.04f);
		
		for (int i = 0; i < effects.surfaceMaterials.Length; i++)
			effects.surfaceMaterials[i].materials[effects.surfaceMaterialsId[i]].SetFloat("_Shield",0.0f);
	}
	
	public void ActivateAlarm() {}
	
	public void DeactivateAlarm() {}

	void AlarmActivate() {
		alarmStatus = true;
		Global.currentWeaponsController.SetWarning (true);
		audio.damageAlarmController.Play();
	}

	void AlarmDisable() {
		alarmStatus = false;
		Global.currentWeaponsController.SetWarning (false);
		audio.damageAlarmController.Stop();
	}

	void CheckDamageAlarm () {
		// The alarm only sounds while the weapons controller is active and health is below 30% of
		// startHealth; with 100 start health, that means below 30.
		if (Global.currentWeaponsController && Global.currentWeaponsController.WeaponsControllerActive) {
			if (currentHealth < startHealth * 0.3f) {
				if (!alarmStatus)
					AlarmActivate();
			}else{
				if (alarmStatus)
					AlarmDisable();
			}
		}else{
			if (alarmStatus)
				AlarmDisable();
		}
		
		// Stops an alarm sound that is still playing even when alarmStatus is already false.
		if (!alarmStatus && audio.damageAlarmController.source.isPlaying)
			audio.damageAlarmController.Stop();
	}
	
	public void DamageShip (float damage) {
		if (Global.currentWeaponsController == null) 
			return;

		if (!Global.currentWeaponsController.WeaponsControllerActive) 
			return;

		// isInvincible also covers the two seconds after a respawn set in LerpCashDown.
		if (!isInvincible && Global.playerActive) {
			if (currentHealth >0) {
				// Skill 0 halves the damage, 1 keeps it and 2 triples it: 10 damage at multiplier
				// 1 removes 30 on hard. Other skill values leave health as is but still show the
				// hit.
				if (Global.skill == 0)
					currentHealth -= damage * Global.playerDamageMultiplier * 0.5f; // easy

				if (Global.skill == 1)
					currentHealth -= damage * Global.playerDamageMultiplier; // normal

				if (Global.skill == 2)
					currentHealth -= damage * Global.playerDamageMultiplier * 3.0f; // hard

				StartCoroutine(DisplayDamageEffects());

				// The test is below 1, not 0, so a leftover 0.5 counts as dead. ShutdownShip
				// clears playerActive first, which stops any further damage.
				if (currentHealth <1) {
					ShutdownShip();
					KillPlayer();
				}
			}
		}
	}

	public void KillPlayer () {
		GameAdController.Instance().RevealBannerAd();

		Global.playerIsAlive = false;

		Global.levelController.PlayerHasNoDeathBonus = false;

		DeactivateAlarm();

		// trigger any death events
		foreach (var m in triggerOnDeath)
			m.StartCoroutine(triggerOnDeathMethod);

		// display game over
		Global.hudDeniedText.SetActive(true);

		// player death sequence
		StartCoroutine(PlayerDeathSequence());

		// reduce cash
		StartCoroutine(LerpCashDown());
	}

	public IEnumerator LerpCashDown () {
		// The result picks the path: -1 costs half the credits, 0 ends the game after the waits,
		// and any other value, -1 included, respawns the ship.
		int lifeStatus = Global.levelController.SubtractLife();

		// Subtract credits only if the player has no extra lifes left
		if (lifeStatus == -1)  {
			// lerp from current credits to current credits - 1/2 credits
			float t = 0;
			
			var startCredits = Global.levelController.levelCredits;
			// Takes off half the credits, rounded, so 100 credits end at 50 and the HUD shows
			// minus 50.
			var endCredits = Global.levelController.levelCredits - Mathf.RoundToInt(Global.levelController.levelCredits / 2.0f);
			
			Global.hudCreditsDisplayIngame.ShowMinusCredits(startCredits - endCredits);
			
			while (t < 1.0f) {
				Global.levelController.levelCredits = (int)Mathf.Lerp(startCredits, endCredits, t);
				// Counts down over 1.25 seconds; the value is assigned again afterwards because
				// the loop exits before t reaches 1.
				t += Time.deltaTime/1.25f;
				yield return null;
			}
			
			Global.levelController.levelCredits = endCredits;
		}
		else 
		{
			yield return new WaitForSeconds(1.5f);
		}
	
		yield return new WaitForSeconds(1.0f);

		DeactivateAlarm();

		yield return new WaitForSeconds(2.0f);

		if (lifeStatus == 0)
		{ // game over
			Global.hudBlastDoors.RequestSwitchLevel("intermission", 0, 1.5f, 1.5f);
		}
		else 
		{
			Global.whiteFlash.StartCoroutine("Trigger");
			
			yield return new WaitForSeconds(0.2f);
			
			Global.redHaze.enabled = false;
			
			// Respawns at the ship's x and z with y at 0; fromStart false gives the weapons a 0.5
			// second wait instead of 3.
			LevelStart(new Vector3(Global.playerShip.transform.position.x, 0, Global.playerShip.transform.position.z), false);
			
			Global.playerIsAlive = true;
			
			isInvincible = true;
			godModeFx.Play (true);
			
			yield return new WaitForSeconds(2);
			
			isInvincible = false;
		}
	}

	public IEnumerator PlayerDeathSequence () {
		// Moving the ship far below instead of deactivating it keeps this object's coroutines,
		// LerpCashDown among them, running.
		Global.playerShip.transform.position = new Vector3(Global.playerShip.transform.position.x, -10000, Global.playerShip.transform.position.z);
		deathAudioSource.Play();
		Global.whiteFlash.StartCoroutine("Trigger");
		
		yield return new WaitForSeconds(0.2f);
		
		Global.redHaze.enabled = true;

		DeactivateAlarm();
		
		yield return new WaitForSeconds(2.0f);
	}

	// shields functions
	public void ActivateShields () {
		// activate shield mode
		if (!shieldsActivated && Global.playerActive) {
			shieldsActivated = true;

			// Raising shields at 40 health gives a strength of 60.
			shieldShockwaveStrength = 100.0f - currentHealth;

			// play shield emitters
			foreach (var p in repairEmitters) {
				// The repair objects are switched inside the emitter loop, so they only change
				// when there is at least one repair emitter.
				p.enableEmission = true;
				p.Play();

				foreach (var o in repairObjects) {
					o.SetActive(true);
				}
			}
		}
	}

	public void DeactivateShields () {
		// turn off shield mode
		if (shieldsActivated) {
			shieldsActivated = false;

			// stop shield emitters
			foreach (var p in repairEmitters) {
				p.Stop();
				p.enableEmission = false;
				
				foreach (var o in repairObjects) {
					o.SetActive(false);
				}
			}
		}
	}

	IEnumerator DeactivateShieldsCoroutine(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		DeactivateShields();
	}

	public void DeactivateShieldsLatent (float delayTime) {
		StartCoroutine(DeactivateShieldsCoroutine(delayTime));
	}

	public void HealOverTime () {
		if (shieldsActivated) {
			// Heals 80 per second, from 0 to full in 1.25 seconds, and may end slightly above 100.
			if (currentHealth < 100) {
				currentHealth += 80 * Time.deltaTime;
			}else{
				if (Global.playerIsAlive && Global.currentWeaponsController.WeaponsControllerActive) {
					ActivateWeaponFiringLoop();
					ActivateShieldShockwave();
				}
			}
		}
	}

	void ActivateShieldShockwave () {
		// check for strength above a certain amount and proceed
		if (shieldShockwaveStrength > 20) {
			StartCoroutine(ShieldShockwave());
			
			// make shockwave shake the screen
			if (shaker == null) shaker = shieldShockwave.GetComponent<CameraShake>();
			shaker.shakeAmount = shieldShockwaveStrength * 0.25f;
			shaker.Trigger();
			
			// make shockwave damage enemies
			if (damager == null) damager = shieldShockwave.GetComponent<WorldDamage>();
			damager.collisionDamage = shieldShockwaveStrength / 2;
		}
	}

	IEnumerator ShieldShockwave () {
		shieldShockwave.gameObject.SetActive(true);

		shieldShockwave.localScale = Vector3.zero;

		float t = 0;
		float speed = 0.3f;

		while (t < 1) {
			// Grows from 0 to three times the strength over 0.3 seconds, then hides again.
			var scale = Mathf.Lerp(0, shieldShockwaveStrength*3, t);
			shieldShockwave.localScale = new Vector3(scale, scale, scale);

			t += Time.deltaTime / speed;
			yield return null;
		}

		shieldShockwave.gameObject.SetActive(false);
	}

	void SetFiringLoopState (bool state) {
		if (weapons.primaryWeapon) {
			// Only a real change is forwarded; firingLoopActivated is updated after both slots so
			// both compare against the old value.
			if (firingLoopActivated != state) {
				weapons.primaryWeapon.SetWeaponActivated(state);
			}
		}

		if (weapons.supportWeapon) {
			if (firingLoopActivated != state) {
				weapons.supportWeapon.SetWeaponActivated(state);
			}
		}

		firingLoopActivated = state;
	}

	public void FireSecondaryWeapon () {
		// Fire is started by name, so the secondary weapon needs a coroutine called Fire.
		weapons.secondaryWeapon.StartCoroutine("Fire");
	}
	
	public void ActivateWeaponFiringLoop () {
		if (!firingLoopActivated) {
			if (shieldsActivated) {
				// cancel shields
				DeactivateShields();
			}

			SetFiringLoopState(true);

			// set firing mode button
			SetHudButtonToFiringMode();
		}
	}

	public void DisableWeaponFiringLoop () {
		if (firingLoopActivated) {
			// At 95 health or more, the request is ignored and the loop keeps firing.
			if (currentHealth < 95) {
				if (!shieldsActivated) {
					// activate shields
					ActivateShields();
				}

				SetFiringLoopState(false);

				// set shield mode button
				SetHudButtonToShieldedMode();
			}
		}
	}

	public void DisableWeaponFiringLoopNoShield () {
		if (firingLoopActivated) {
			SetFiringLoopState(false);

			// set shield mode button
			SetHudButtonToShieldedMode();
		}
	}

	void SetHudButtonToShieldedMode () {
		// Shield mode sets the x channel of _Vector and firing mode sets z.
		Global.currentWeaponsController.primaryWeaponStatusIcon.renderer.material.SetVector("_Vector", new Vector4(1.0f, 0.0f, 0.0f, 0.0f));
	}

	void SetHudButtonToFiringMode () {
		Global.currentWeaponsController.primaryWeaponStatusIcon.renderer.material.SetVector("_Vector", new Vector4(0.0f, 0.0f, 1.0f, 0.0f));
	}

	public void RequestFiringLoopToggle () {
		// toggle firing loop state
		if (!firingLoopActivated) {
			ActivateWeaponFiringLoop();
		}else{
			DisableWeaponFiringLoop();
		}
	}

	// test fire system
	void SetWeaponTestFire (bool setTo) {
		if (weapons.primaryWeapon)
			weapons.primaryWeapon.SetWeaponTestFireActivated(setTo);
		if (weapons.supportWeapon)
			weapons.supportWeapon.SetWeaponTestFireActivated(setTo);

		if (weapons.secondaryWeapon)
			weapons.secondaryWeapon.testFire = setTo;
	}

	public void ActivateWeaponTestFire () {
		SetWeaponTestFire(true);
	}

	public void DeactivateWeaponTestFire () {
		SetWeaponTestFire(false);
	}

	public void ShutdownShip () {
		// deactivate weapons and shields
		ShutdownShipShieldsAndWeapons();

		// deactivate ship input control
		Global.playerActive = false;
		// A zero zGoal lets MoveZone move the zone's parent again.
		Global.playerZoneController.zGoal = 0;

		Global.weaponsControllers[0].StartCoroutine("Deactivate");
	}

	void ShutdownShipShieldsAndWeapons () {
		DeactivateShields();

		SetFiringLoopState (false);

		DeactivateAlarm();
	}

	void SetCurrentHealth () {
		currentHealth = startHealth;
	}

	void AttachCameraToShip () {
		if (cameraAttached)
			return;
		
		cameraAttached = true;

		// The offsets are only copied when the camera follows something else.
		if (Global.cameraAttach.attachTo != transform) { 
			Global.cameraAttach.attachTo = transform;
			Global.cameraAttach.offset = cameraAttachment.positionOffset;
			Global.cameraAttach.rotation = cameraAttachment.rotationOffset;
			Global.cameraAttach.influence = cameraAttachment.influence;
		}
	}

	public void AttachShipToZone (Vector3 pos) {
		if (transform.parent != Global.playerZone) {
			transform.parent = Global.playerZone;
		}

		transform.localPosition = Vector3.zero;
		// Setting the goal to the zone's own position keeps Move from pulling the ship away on
		// start.
		Global.touchGoal = new Vector2(Global.playerZone.position.x, Global.playerZone.position.z);
	}

	public void LevelStart (Vector3 startPosition, bool fromStart) {
		AttachCameraToShip();

		AttachShipToZone(startPosition);

		SetCurrentHealth();

		if (!Global.playerActive)
			Global.playerActive = true;

		if (fromStart) {
			// A level start gives the weapons 3 seconds before they come on; a respawn gives 0.5.
			Global.weaponsControllers[0].setWaitTime = 3;
		}else{
			Global.weaponsControllers[0].setWaitTime = 0.5f;
		}

		Global.weaponsControllers[0].StartCoroutine("Activate");
	}

	void Start () {
		// Start runs after Awake and clears the goal before any movement.
		Global.touchGoal = Vector2.zero;
		SetCurrentHealth();
	}

	// resets player ship to default, not an activated ship
	public void Reset () {
		if (Global.playerActive)
			Global.playerActive = false;

		AttachShipToZone(Vector3.zero);

		if (Global.cameraAttach.attachTo != transform)
			Global.cameraAttach.attachTo = transform;

		if (Global.cameraAttach.rotationOffset != Vector3.zero)
			Global.cameraAttach.rotationOffset = Vector3.zero;
		
		// reset shield properties
		foreach (var r in effects.surfaceMaterials) {
			r.enabled = true;
		}
	}

	// collision functions

	void OnTriggerStay (Collider collision) {
		// This runs on every physics step of overlap, so an active enemy deals damage each step;
		// the 0.1 second throttle only limits sound and shake.
		switch (collision.tag) {
			case "Enemy":
				var ec = collision.GetComponent<EnemyController>();
				if (ec.enemyActive) {
					// damage the player
					DamageShip(ec.collisionDamage);
					ec.Damage(ec.collisionDamageSelf, gameObject);
				}
				break;
				
			case "WorldHit":
				var wd = collision.GetComponent<WorldDamage>();
				if (wd && wd.damagePlayer && wd.IsEnabled()) DamageShip(wd.collisionDamage);
				break;

			case "ProjectileEnemy":
				var pe = collision.GetComponent<ProjectileEnemyController>();

				if (pe && pe.isActive) {
					DamageShip(pe.damage);
					// The projectile is deactivated at once so that it hits only one time.
					pe.Deactivate();
				}
				break;

			case "Inventory":
				var inv = collision.GetComponent<InventoryController>();
				inv.StartCoroutine("CollectIngame");
				break;
		}
	}

	// Converts View to Glide space to adjust enemy and scoring positioning
	void TranslateToGlideSpace() {
		Vector3 screenPos;
		
		if (Camera.main) {	
			// Takes the ship's screen point under the main camera and finds the same screen point
			// in the glide camera's world.
			screenPos = Camera.main.WorldToScreenPoint(transform.position);
			
			// The glide camera is searched by tag until one is found, then kept.
			if (!glideCamera) {
				var foundGlideCamera = GameObject.FindGameObjectWithTag("GlideCamera");
				if (foundGlideCamera)
					glideCamera = GameObject.FindGameObjectWithTag("GlideCamera").camera;
			}
			
			if (glideCamera) {
				Global.playerGlideSpaceVector = glideCamera.ScreenToWorldPoint(screenPos);
			}
		}
	}

	private Camera glideCamera;
}
