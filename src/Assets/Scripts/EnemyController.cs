/*
 * Runs one pooled enemy. OnEnable resets health and materials. FixedUpdate moves the enemy by its
 * summed velocity modifiers and calls EndLife once health reaches zero. Hits arrive through
 * OnTriggerEnter or Damage, which lower health, flash the renderers and fire health-threshold
 * events but do not kill directly. EndLife runs the chain kill, the kill tally, the combo count
 * and the death scripts, then despawns the enemy to its pool after a short delay.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour {

	public bool debugFlashing;
	public bool excludeFromEnemyTally;
	
	public float spawnZPosition = 400;
	public bool setBossCounter;
	public float lookTowardsDirectionTime = 5.0f;
	
	public Vector3[] velocityModifiers;
	public bool useVelocityMods;
	
	public bool globalTranslation;
	
	public bool useNavigation;
	
	public Transform lookTowardsDirection;
	
	public ParticleSystem shieldFlasher;
	public Renderer[] validRenderers;
	public int rendererIndex;
	public bool ignoreShaderSetup;
	
	/// <summary>
	/// Seconds after enable during which hits are ignored; zero turns the window off.
	/// </summary>
	public float delayTakeDamage;
	public bool ignoreHits;
	
	public string pool = "Enemies";
	public float collisionDamage = 5;
	public float collisionDamageSelf = 5;
	
	public bool hitMaterialFlashAll = true;
	public Material hitMaterial;
	
	public float startHealth = 8;
	/// <summary>
	/// Reset to startHealth on every enable; it can go far below zero after InstantKill.
	/// </summary>
	[HideInInspector]
	public float currentHealth;
	
	/// <summary>
	/// True from enable until EndLife; it gates hits, movement and the death check.
	/// </summary>
	[HideInInspector]
	public bool enemyActive;
		
	public MonoBehaviour[] triggerOnDeath;
	public bool despawnOnDeath = true;
	public bool despawnParent;
	public string triggerOnDeathMethod = "Trigger";
	
	public bool canAcceptWorldHits = true;
	
	
	public string[] damageOnAnimation;
	public Animation damageOnAnimationMesh;
	
	public EnemyChainMaster chainMaster;
	
	public bool chainMasterKillOnDeath;
	
	public bool debugRuntimeKill = false;
	
	private float triggerTime;
	
	private Transform cachedTransform;
	
	public bool runUpdate = true;
	
	private NavigationAgentController navController;
	
	// Health triggers
	
	[System.Serializable]
	public class HealthPointTriggerEvent {
		/// <summary>
		/// The event fires once health drops strictly below this value.
		/// </summary>
		public float healthThreshold;
		public MonoBehaviour[] triggerScripts;
		/// <summary>
		/// Set when the event fires and not cleared by ResetValues, so a re-enabled enemy does not
		/// repeat the event.
		/// </summary>
		public bool triggered;
		public string triggerScriptsMethod = "Trigger";
	}
	
	public HealthPointTriggerEvent[] healthPointTriggerEvents;
	
	// Combo System
	
	public int comboId;
	
	private bool comboSet;
	
	/// <summary>
	/// navController is only looked up when useNavigation is set. Base materials are snapshotted
	/// here so flashes and resets can restore them.
	/// </summary>
	void Awake () {
		cachedTransform = transform;
		if(useNavigation) navController = gameObject.GetComponent<NavigationAgentController>();
		UpdateBaseMaterials();
	}
	
	private Material[] baseMaterials;
	
	/// <summary>
	/// Records each valid renderer's shared material by index. Call it again if those materials
	/// change elsewhere, or flashes will restore the old ones.
	/// </summary>
	public void UpdateBaseMaterials () {
		baseMaterials = new Material[validRenderers.Length];
		for(int a=0;a<baseMaterials.Length;a++) {
			baseMaterials[a] = validRenderers[a].sharedMaterial;
		}
	}
	
	private bool configured = false;
	
	/// <summary>
	/// Pushes the level sun's direction, tint and reflection map into material slot rendererIndex
	/// of each valid renderer. This happens once, retrying on later enables until Global.levelSun
	/// exists. Because shared materials are edited, every object using them sees the change.
	/// </summary>
	void ConfigureMaterials () {
		
		if(configured == true || !Global.levelSun || ignoreShaderSetup) 
			return;
		configured = true;
		
		for(int a=0;a<validRenderers.Length;a++) {
			validRenderers[a].sharedMaterials[rendererIndex].SetVector("_LightDir", Global.levelSun.lightAngle);
			validRenderers[a].sharedMaterials[rendererIndex].SetColor("_LightTint", Global.levelSun.lightTint);
			validRenderers[a].sharedMaterials[rendererIndex].SetTexture("_Refl", Global.levelSun.reflectionMap);
		}
	}
	
	/// <summary>
	/// Puts a pooled enemy back to a fresh state. Restoring the base materials undoes a flash that
	/// was cut short by disabling.
	/// </summary>
	void ResetValues () {
		useVelocityMods = true;
		if(delayTakeDamage != 0) {
			triggerTime = Time.time;
		}
		currentHealth = startHealth;
		enemyActive = true;
		
		
		for(int a=0;a<validRenderers.Length;a++) {
			validRenderers[a].sharedMaterial = baseMaterials[a];
		}
	}
	
	public EnemyController chainParent;
	public EnemyController chainChild;
	
	void SetBossBar () {
		if(!Global.bossBar) {
			return;
		}
		Global.bossBar.useEnemyController = this;		
	}
	
	void OnEnable () {
		ResetValues();
		ConfigureMaterials();
		if(setBossCounter) SetBossBar();	

	}
	
	// force enemies to spawn on the frame after spawn
	IEnumerator DelaySpawn () {
		yield return null;
		if(gameObject.activeSelf) Spawn();
	}
	
	public void Spawn () {
	}

	/// <summary>
	/// The previous Global.lastEnemySpawn becomes this enemy's chainChild and gets this as its
	/// chainParent; then this becomes the latest spawn. Global.lastEnemySpawn must already be set.
	/// </summary>
	public void ConfigureChain (EnemyController newEntrant) {
		Global.lastEnemySpawn.chainParent = this;
		chainChild = Global.lastEnemySpawn; // passing reference of prev last enemy
		Global.lastEnemySpawn = this;
	}
	
	public bool flashSecondaryMaterial;
	
	int flashCount = 0;
	/// <summary>
	/// A player projectile or drone ends its life when its damage lands, or rebounds when the
	/// damage is refused. World hazards deal their collisionDamage if they allow enemy damage.
	/// </summary>
	public void OnTriggerEnter (Collider collider) {
		if(ignoreHits || !enemyActive)
			return;
		if(collider.tag == "ProjectilePlayer" || collider.tag == "Drone") {
			ProjectileController projectile = collider.GetComponent<ProjectileController>();
			// The collider may sit on a child of the projectile, so the parent is searched next.
			if(!projectile) projectile = collider.transform.parent.GetComponent<ProjectileController>();
			// Projectiles count only after living more than 0.05 seconds; drone hits count at any
			// age.
			if(projectile && projectile.usedLifespan > 0.05f || projectile && collider.tag == "Drone") {
				if(Damage(projectile.damage, collider.gameObject)) {
					projectile.TriggerEnemyHitScripts(this);
					projectile.EndLife();
				}
				else if(projectile.reboundable){
					projectile.Rebound();	
				}
			}
			
		}
		else if(collider.tag == "WorldHit" && canAcceptWorldHits) {
			WorldDamage worlddamage = collider.GetComponent<WorldDamage>();
			if(worlddamage && worlddamage.damageEnemy && worlddamage.IsEnabled()) Damage(worlddamage.collisionDamage, collider.gameObject);
		}
	}
	
	/// <summary>
	/// Goes through Damage, so it still obeys DoDamage and the damage delay. The death follows on
	/// the next FixedUpdate.
	/// </summary>
	public void InstantKill () {
		Damage(999999, gameObject);
	}
	
	/// <summary>
	/// Shows a 0.1 second hit flash. Either slot 1 of the first renderer swaps to hitMaterial, or
	/// all renderers swap. With hitMaterialFlashAll off, only renderer index 1 swaps, which needs
	/// at least two renderers.
	/// </summary>
	IEnumerator FlashShields () {
		
		if(shieldFlasher) shieldFlasher.Play(true);
		
		
		// This code is due to a refactor of the animation code.
		// Basically, this is for the dreadnought now, which has a flash animation on it
		
		if(flashSecondaryMaterial) {
			Debug.Log("Hitting");
			// Each read of sharedMaterials yields its own array, so gm keeps the originals while
			// hitMaterials is edited.
			Material[] gm = validRenderers[0].sharedMaterials;
			Material[] hitMaterials = validRenderers[0].sharedMaterials;
			hitMaterials[1] = hitMaterial;
			validRenderers[0].sharedMaterials = hitMaterials;
			yield return new WaitForSeconds(0.1f);
			// An overlapping flash may have captured hitMaterial as its original; restoring that
			// would leave the hit colour on, so the restore is skipped.
			if(gm[1] != hitMaterial) validRenderers[0].sharedMaterials = gm;
		}
		else {
			float t = 0;
			flashCount++;
			int myFlash = flashCount;
			
			
			if(hitMaterialFlashAll) {
				for(int a=0;a<validRenderers.Length;a++) {
					validRenderers[a].sharedMaterial = hitMaterial;
				}
				yield return new WaitForSeconds(0.1f);
				for(int a=0;a<validRenderers.Length;a++) {
					validRenderers[a].sharedMaterial = baseMaterials[a];
				}
			}
			else {
				validRenderers[1].sharedMaterial = hitMaterial;
				yield return new WaitForSeconds(0.1f);
				validRenderers[1].sharedMaterial = baseMaterials[1];	
			}
			
		}
		
			
	}
	
	public SphereCollider checkSphereColliderBeforeDamage;
	
	/// <summary>
	/// Returns whether DoDamage allows damage. Health drops only when the enemy is active and
	/// outside the delay window, yet true is returned inside that window too, so a projectile still
	/// ends.
	/// </summary>
	public bool Damage (float damageAmount, GameObject sender) {
		
		if(DoDamage()) {
			if(enemyActive && delayTakeDamage == 0 || enemyActive && Time.time - triggerTime > delayTakeDamage) {
				
				if(Global.cameraAttach) Global.cameraAttach.enemyHitSource.volume = 1 * (Global.settingsSoundVolume/100f);
				
				currentHealth -= damageAmount;
				
				// Only surviving hits flash; a lethal hit is left to EndLife.
				if(currentHealth > 0) StartCoroutine(FlashShields());
				
				// Run health point triggers
				
				for(int a=0;a<healthPointTriggerEvents.Length;a++) {
					
					HealthPointTriggerEvent hpte = healthPointTriggerEvents[a];
					
					if(hpte.triggered) continue;
					
					// Example: startHealth 8 and threshold 4. A 5-point hit leaves 3, which fires
					// the event; leaving exactly 4 would not.
					if(currentHealth < hpte.healthThreshold) {
						
						hpte.triggered = true;
						
						for(int b=0;b<hpte.triggerScripts.Length;b++) {
							hpte.triggerScripts[b].StartCoroutine(hpte.triggerScriptsMethod);
						}
					}
					
				}
				
				
				// If we're using navigation, trigger the hit
				// this allows for navigation hitting behaviors to activate	
				if(useNavigation && navController) { 
					navController.Hit(sender);
				}
				
			}
			return true;
		}
		else {
			return false;
		}
	}
	
	/// <summary>
	/// Damage is refused while an assigned sphere collider is disabled. With no gating clips every
	/// hit counts; otherwise a hit counts only while a listed clip plays.
	/// </summary>
	public bool DoDamage () {
		// check to make sure we're even supposed to take damage
		if(checkSphereColliderBeforeDamage != null && !checkSphereColliderBeforeDamage.enabled) return false;
		if(damageOnAnimation.Length == 0) return true;
		for(int a=0;a<damageOnAnimation.Length;a++) {
			if(damageOnAnimationMesh.IsPlaying(damageOnAnimation[a])) {
				return true;
			}
		}
		
		return false;
	}
	
	public bool useRootMotion;
	
	void FixedUpdate () {
		
		if(enemyActive && runUpdate) {
			if(useVelocityMods) {
				TranslateEnemy();
			}
			if(currentHealth <= 0) {
				EndLife();
			}
		}
		
		if(debugFlashing){
			// Random.Range with ints excludes the max, so this flashes on about one step in seven.
			if(Random.Range(0,7) == 2) StartCoroutine(FlashShields());
		}
		
	}
	
	Vector3   lookRot;
	Quaternion     rotation;
	
	
	/// <summary>
	/// Sums the modifiers into one per-second vector; for example (0,0,-10) plus (2,0,0) gives
	/// (2,0,-10). Movement is along local axes, or subtracted in world space when globalTranslation
	/// is set.
	/// </summary>
	void TranslateEnemy () {
		if(useRootMotion) return;
		Vector3 move = Vector3.zero;
		for(int a=0;a<velocityModifiers.Length;a++) {
			move += velocityModifiers[a];
		}
		
		if(lookTowardsDirection != null) {
			
			lookRot = (transform.position + move) - transform.position;
			
			// LookRotation needs a non-zero direction, so a zero move leaves the rotation
			// unchanged.
			if(lookRot != Vector3.zero) {
				rotation = Quaternion.LookRotation( lookRot );
				lookTowardsDirection.rotation = Quaternion.Slerp(lookTowardsDirection.rotation, rotation, Time.deltaTime * lookTowardsDirectionTime);
			}
		}
		
		if(!globalTranslation) { cachedTransform.Translate(move * Time.deltaTime); }
		else { cachedTransform.position -= move * Time.deltaTime; }
	}
	
	[HideInInspector]
	public bool AddToTotalKills = false;
	
	/// <summary>
	/// Clearing enemyActive first stops FixedUpdate from calling this again.
	/// </summary>
	void EndLife () {
		enemyActive = false;

		if(chainMasterKillOnDeath && chainMaster) {
			chainMaster.StartCoroutine("KillChain");
		}
		
		if(AddToTotalKills && !excludeFromEnemyTally) {
			Global.levelController.destroyedEnemies += 1;
		}
		
		CheckComboOnDeath();
		
		// trigger death scripts
		TriggerDeathScripts();
		
		if(gameObject.activeSelf) {
			StartCoroutine(DisableEnemy());
		}
	}
	
	/// <summary>
	/// The death that brings the combo group's remaining count to zero triggers the combo at this
	/// position.
	/// </summary>
	void CheckComboOnDeath () {
		LevelComboController combo = LevelComboController.Instance();
		if(combo) {
			combo.enemiesRemaining[comboId]--;
			if(combo.enemiesRemaining[comboId] == 0) {
				combo.ComboKill(comboId, cachedTransform.position);
			}
		}
	}
	
	void TriggerDeathScripts () {
		if(triggerOnDeath.Length > 0) {
			// Trigger Death Sequence
			for(int a=0;a<triggerOnDeath.Length;a++) {
				triggerOnDeath[a].StartCoroutine(triggerOnDeathMethod);
			}	
		}
	}
	
	IEnumerator DisableEnemy () {
		enemyActive = false;
		yield return new WaitForSeconds(0.09f);
		// With despawnParent set, the parent is despawned instead, and nothing happens if there is
		// no parent.
		if(despawnOnDeath) { if(!despawnParent) DespawnEnemy(cachedTransform); else if(cachedTransform.parent) DespawnEnemy(cachedTransform.parent); }
	}
	
	
	
	void DespawnEnemy (Transform objectToDespawn) {
		PathologicalGames.PoolManager.Pools[pool].Despawn(objectToDespawn);
	}
		
}
