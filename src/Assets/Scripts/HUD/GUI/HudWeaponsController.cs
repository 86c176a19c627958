/*
 * Runs the weapons HUD panel and its link to firing. Activate registers the panel globally and
 * waits. It then plays the open animations and starts the post-activation scripts once the first
 * clip ends; 1.5 seconds later it allows firing and starts the ship's firing loop. Deactivate
 * stops firing at once and plays the closing animations only if the panel was active. The panel
 * also tracks loaded secondary shots, shows one-time tutorials remembered in PlayerPrefs, and
 * drives a warning flag on the renderers' first material.
 */
using UnityEngine;
using System.Collections;

public class HudWeaponsController : MonoBehaviour {

	public Renderer[] renderers;
	public Animation[] animationMeshes;
	/// <summary>
	/// Index 0 is the open clip and index 1 the close clip, played on every mesh in
	/// animationMeshes.
	/// </summary>
	public string[] animationClips;

	//Weapon Data
	public Transform primaryWeaponStatusIcon;

	public AudioController audioActivate;
	public AudioController audioDeactivate;

	public MonoBehaviour[] activatePostScript;
	public string activatePostScriptMethod="Enable";
	public MonoBehaviour[] deactivatePreScript;
	public string deactivatePreScriptMethod="Disable";
	
	public TextMesh secondaryWeaponsLoadCounter;
	public Renderer secondaryWeaponsRadialCounter;
	public Renderer secondaryWeaponIcon;

	//Tutorials
	public AudioController tutorialAudio;
	public GameObject tutorialSecondaryFire;
	public GameObject tutorialShields;
	/// <summary>
	/// Set by Activate when the shields tutorial has never been shown, and used up by the first
	/// warning outside "intermission".
	/// </summary>
	bool doShieldsTutorial;

	public bool WeaponsControllerActive=false;

	public ParticleSystem loadedEmitter;
	public AudioController loadedAudio;
	public Vector3 placementOffset = new Vector3(0,0.5f,3.25f);

	/// <summary>
	/// Cleared on each level load so the loaded-shot particles stay off until
	/// RefreshSecondaryLoader reports shots.
	/// </summary>
	bool hasLoadedShots=false;
	
	/// <summary>
	/// Makes the first Activate in a training level stop after registration and clearing the
	/// warning; later calls run in full.
	/// </summary>
	bool trainingCheck=true;
	
	public float setWaitTime=0.5f;
	
	IEnumerator CycleScripts(MonoBehaviour[] scripts, string method, float waitTime) {
		// A zero wait starts the scripts in the same frame; each script's method is started by
		// name as a coroutine.
		if(waitTime!=0) yield return new WaitForSeconds(waitTime);
		foreach(MonoBehaviour script in scripts) script.StartCoroutine(method);
	}
	
	void OnLevelWasLoaded () {
		hasLoadedShots=false;
	}
	
	public IEnumerator RevealTutorialSecondaryFire() {
		// The flag is set and saved before the 5 second hint appears, so it shows at most once
		// while that PlayerPrefs key stays set.
		if(PlayerPrefs.GetInt("PLAYER_TUTORIAL_SECFIRE")==0) {
			PlayerPrefs.SetInt("PLAYER_TUTORIAL_SECFIRE",1);
			PlayerPrefs.Save();
			tutorialAudio.Play();
			tutorialSecondaryFire.SetActive(true);
			yield return new WaitForSeconds(5f);
			tutorialSecondaryFire.SetActive(false);
		}
		yield return null;
	}
	
	public IEnumerator RevealTutorialShields() {
		if(PlayerPrefs.GetInt("PLAYER_TUTORIAL_SHIELDS")==0) {
			PlayerPrefs.SetInt("PLAYER_TUTORIAL_SHIELDS",1);
			PlayerPrefs.Save();
			tutorialAudio.Play();
			tutorialShields.SetActive(true);
			yield return new WaitForSeconds(5f);
			tutorialShields.SetActive(false);
		}
	}
	
	public IEnumerator Activate () {
		Global.currentWeaponsController = this;
		SetWarning(false);
		//bypass the first activation in the training level
		if(Global.levelController.isTrainingLevel && trainingCheck) {
			trainingCheck=false;
			} else {
			if(!hasLoadedShots || Global.currentSecondaryWeaponController==null) loadedEmitter.Stop();
			else loadedEmitter.Play();
			if(PlayerPrefs.GetInt("PLAYER_TUTORIAL_SHIELDS")==0) doShieldsTutorial=true;
			if(!Global.levelController.isTrainingLevel) Global.hudPauseButton.Activate(true);
			else Global.hudPauseButton.Deactivate(true);
			secondaryWeaponsLoadCounter.text="0";
			//Sequence of Commands
			if(Application.loadedLevelName!="00_testEnvironment" && Application.loadedLevelName!="training") yield return new WaitForSeconds(setWaitTime);
			else yield return new WaitForSeconds(0.5f);
			if(audioActivate) audioActivate.Play();
			foreach(Animation animation in animationMeshes) animation.Play(animationClips[0]);
			// The post-activation scripts wait for the first mesh's open clip to finish, so
			// animationMeshes must not be empty.
			StartCoroutine(CycleScripts(activatePostScript, activatePostScriptMethod, animationMeshes[0][animationClips[0]].length));
			RefreshSecondary();
			// Firing stays blocked for 1.5 seconds after the open animation starts.
			yield return new WaitForSeconds(1.5f);
			WeaponsControllerActive=true;
			Global.allowFiring=true;
			Global.playerShip.ActivateWeaponFiringLoop();
			GameAdController.Instance().HideBannerAd();
		}
	}

	public void Deactivate () {
		tutorialShields.SetActive(false);
		tutorialSecondaryFire.SetActive(false);
		Global.hudPauseButton.Deactivate(true);
		// Firing is stopped on every call, even if the panel was never active; the guard below
		// keeps repeat calls from replaying sound and animation.
		Global.allowFiring=false;
		Global.playerShip.DisableWeaponFiringLoopNoShield();
		if(WeaponsControllerActive) {
			WeaponsControllerActive = false;
			audioDeactivate.Play();
			StartCoroutine(CycleScripts(deactivatePreScript,deactivatePreScriptMethod,0f));
			foreach(Animation animation in animationMeshes) animation.Play(animationClips[1]);
		}
	}
		
	public void RefreshSecondaryLoader(int loadedShots) {
		// Zero shots, or no secondary weapon, stops the emitter and shows "0"; Play(true) also
		// plays child particle systems.
		if(loadedShots!=0 && Global.currentSecondaryWeaponController!=null) {
			loadedEmitter.Play(true);
			loadedAudio.Play();
			secondaryWeaponsLoadCounter.text=loadedShots.ToString();
			hasLoadedShots=true;
			} else {
			hasLoadedShots=false;
			loadedEmitter.Stop();
			secondaryWeaponsLoadCounter.text="0";
		}
	}
	
	public void RefreshSecondary() {
		if(Global.currentSecondaryWeaponController) {
			InventoryController cont = Global.currentSecondaryWeaponController.GetComponent<InventoryController>();
			if(secondaryWeaponIcon) secondaryWeaponIcon.material.SetTexture("_MainTex",cont.hudIcon);
		}
	}

	public void SetWarning(bool activate) {
		// Turning the warning on shows the shields tutorial at most once and sets "_Active" to 1
		// on each renderer's first material. In "intermission" a request to turn it on falls
		// through to setting 0.
		if(activate && Application.loadedLevelName!="intermission") {
			if(doShieldsTutorial) {
				StartCoroutine(RevealTutorialShields());
				doShieldsTutorial=false;
			}
			foreach(Renderer rend in renderers) {
				rend.materials[0].SetFloat("_Active",1f);
			}
		} 
		else {
			foreach(Renderer rend in renderers) {
				rend.materials[0].SetFloat("_Active",0f);
			}
		}
	}
}
