/*
 * Runs the HUD blast doors that cover scene changes and the garage. Each close method swaps the
 * door textures, plays a sound and starts a door animation. SwitchLevel closes the doors, hides
 * the garage pieces, loads the level, unloads unused assets, waits and then reopens. The
 * boss-warning coroutines close the doors and show a warning overlay between white flashes. They
 * then either load a new level while carrying over the player's level stats, or reopen the doors
 * and reactivate weapons. Awake registers the instance as Global.hudBlastDoors for other scripts.
 */
using UnityEngine;
using System.Collections;

public class HudBlastDoors : MonoBehaviour {

	public Texture[] texturesUpper;
	public Texture[] texturesLower;
	public Renderer doorRenderer;
	public GameObject butler;
	public GameObject backer;
	public AudioController openSound;
	public AudioController closeSound;
	public AudioController butlerPromptSound;
	public AudioController transitionSound;
	
	private Animation anim;
	/// <summary>
	/// Starts at 0, so a first call with texId 0 skips the texture swap and keeps whatever textures
	/// the materials already have.
	/// </summary>
	private int currentTexId;
	public InventoryCheckPendingUnlocks unlockChecker;
	public Camera doorCamera;
	
	public TextMesh debugTextMesh;
	
	public Transform garagePromptBox;
	
	public GameObject bossWarningObject;
	public Animation bossWarningAnim;
	public MeshRenderer bossWarningRedOverlay;
	public AudioController bossWarningAudio;
	
	void Awake() {
		Global.hudBlastDoors = this;
		anim = GetComponent<Animation>();
		debugTextMesh.gameObject.SetActive(false);
	}
	
	public void Transition(int texId) {
		// The same texId indexes both arrays: material 0 takes the upper texture and material 1
		// the lower one.
		if (texId != currentTexId) {
			doorRenderer.materials[0].SetTexture("_MainTex", texturesUpper[texId]);
			doorRenderer.materials[1].SetTexture("_MainTex", texturesLower[texId]);
			currentTexId = texId;
		}
		transitionSound.Play();
		anim.Play ("transition");
	}
	
	public void Close(int texId) {
		if (texId != currentTexId) {
			doorRenderer.materials[0].SetTexture("_MainTex", texturesUpper[texId]);
			doorRenderer.materials[1].SetTexture("_MainTex", texturesLower[texId]);
			currentTexId = texId;
		}
		
		closeSound.Play();
		anim.Play("close");
		
		// Only this plain close triggers the system wiper; the butler and garage closes do not.
		Global.systemWiper.Wipe();
	}
	
	/// <summary>
	/// Set to 75 when the doors close for the butler and to 65 when the garage opens.
	/// </summary>
	private float doorCameraTargetFOV = 75f;
	
	public void CloseButler (int texId) {
		if (texId != currentTexId) {
			doorRenderer.materials[0].SetTexture("_MainTex", texturesUpper[texId]);
			doorRenderer.materials[1].SetTexture("_MainTex", texturesLower[texId]);
			currentTexId = texId;
		}
		
		GameAdController.Instance().KillBannerAd();
		
		closeSound.Play();
		anim.Play("exitButler");
		butler.animation.Play("exit");
		doorCameraTargetFOV = 75f;
	}
	
	public void CloseGarage (int texId) {
		if (texId != currentTexId) {
			doorRenderer.materials[0].SetTexture("_MainTex", texturesUpper[texId]);
			doorRenderer.materials[1].SetTexture("_MainTex", texturesLower[texId]);
			currentTexId = texId;
		}
		
		closeSound.Play();
		anim.Play("closeButler");
		// The top-camera input switch, the unlock check and the entrance animation all depend on a
		// butler being assigned; the rest of the method runs either way.
		if (butler) {
			InputTouchLog.Instance().useTopCamera = true;
			butler.SetActive(true);
			unlockChecker.RunCheck();
			butler.animation.Play("entrance");
		}
		
		// Both coroutines start together, so their waits are measured from this same moment.
		StartCoroutine("GaragePrompt");
		StartCoroutine("RevealBacker");
		
		doorCameraTargetFOV = 65f;
		
		GameAdController.Instance().RequestInterstitial();
	}
	
	/// <summary>
	/// The prompt sound plays at 0.5 s and the prompt box appears at 3.25 s.
	/// </summary>
	public IEnumerator GaragePrompt() {
		yield return new WaitForSeconds(0.5f);
		butlerPromptSound.Play();
		yield return new WaitForSeconds(2.75f);
		Transform inst = Instantiate(garagePromptBox, Vector3.zero, Quaternion.identity) as Transform;
	}
	
	public IEnumerator RevealBacker() {
		yield return new WaitForSeconds(0.5f);
		backer.SetActive(true);
		// Sets a warm ambient light and turns fog off for the garage view.
		RenderSettings.ambientLight = new Color(0.5f, 0.25f, 0.15f, 1f);
		RenderSettings.fog = false;
	}
	
	/// <summary>
	/// Eases toward a start of 0 and an end of 4 for about one second. Each frame closes a
	/// deltaTime×4 share of the remaining gap, about 6.7% at 60 fps, so the targets are approached
	/// but not reached.
	/// </summary>
	private IEnumerator FadeFogIn() {
		float timer = 1f;
		while (timer > 0f) {
			RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, 0f, Time.deltaTime * 4f);
	       	RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, 4f, Time.deltaTime * 4f);
			timer -= Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Moves linearly from the captured distances toward 10 and 50 over one second. The loop exits
	/// once timer reaches 1, so the last frame can stop just short, for example at 98% of the way.
	/// </summary>
	private IEnumerator FadeFogAway() {
		float timer = 0f;
		float start = RenderSettings.fogStartDistance;
		float end = RenderSettings.fogEndDistance;
		while (timer < 1f) {
			RenderSettings.fogStartDistance = Mathf.Lerp(start, 10f, timer);
       		RenderSettings.fogEndDistance = Mathf.Lerp(end, 50f, timer);
			timer += Time.deltaTime;
			yield return null;
		}
	}
	
	public IEnumerator Open(float delay) {
		// The first yield pushes the open at least one frame past the call, for example past a
		// level load started in the same frame.
		yield return null;
		yield return new WaitForSeconds(delay);
		openSound.Play();
		anim.Play ("open");
	}
	
	public void RequestSwitchLevel(string levelName, int texId, float delayAfterClose, float delayBeforeOpen) {
		Debug.Log("switching level");
		StartCoroutine(SwitchLevel(levelName, texId, delayAfterClose, delayBeforeOpen, false));
	}
	
	public void RequestSwitchLevelButler(string levelName, int texId, float delayAfterClose, float delayBeforeOpen) {
		// The fog fade runs alongside the switch, starting before the doors close.
		StartCoroutine(FadeFogAway());
		StartCoroutine(SwitchLevel(levelName, texId, delayAfterClose, delayBeforeOpen, true));
	}
	
	public IEnumerator SwitchLevel(string levelName, int texId, float delayAfterClose, float delayBeforeOpen, bool useButler) {
		if (Global.inIntermission) {
			Global.inIntermission = false;
		}
		
		if (!useButler) {
			Close(texId);
		} else {
			CloseButler(texId);
		}
		
		// A delay of 0 means the default of 0.75 s, so a true zero wait cannot be requested.
		if (delayAfterClose != 0f) {
			yield return new WaitForSeconds(delayAfterClose);
		} else {
			yield return new WaitForSeconds(0.75f);
		}
		
		bool wasButler = false;
		if (butler.activeSelf) {
			wasButler = true;
		}
		// The butler, backer and unlock display are hidden while the doors are shut, so they do
		// not show in the next level.
		unlockChecker.HideIt();
		butler.SetActive(false);
		
		if (backer.activeSelf) {
			backer.SetActive(false);
		}
		
		Global.redHaze.enabled = false;
		Global.playerIsAlive = true;
		GameAdController.Instance().KillBannerAd();
		Global.hudCamera.enabled = true;
		
		Application.LoadLevel(levelName);
		
		// Yielding the AsyncOperation suspends the coroutine until the unload has finished.
		yield return Resources.UnloadUnusedAssets();
		
		// The reopen delay uses the same scheme: 0 selects 1.65 s.
		if (delayBeforeOpen != 0f) {
			yield return new WaitForSeconds(delayBeforeOpen);
		} else {
			yield return new WaitForSeconds(1.65f);
		}
		
		StartCoroutine("Open", 0);
		yield return new WaitForSeconds(0.25f);
	}
	
	public void ChangeLevelQuiet(string level, float waitTime) {
		StartCoroutine(ChangeLevelQuietActivate(level, waitTime));
	}
	
	/// <summary>
	/// Changes the level without closing the doors. After waitTime it hides the garage, sends input
	/// back off the top camera and loads the level. One frame later it opens the doors 0.5 s later,
	/// plus the extra frame that Open waits.
	/// </summary>
	private IEnumerator ChangeLevelQuietActivate(string level, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		unlockChecker.HideIt();
		butler.SetActive(false);
		backer.SetActive(false);
		InputTouchLog.Instance().useTopCamera = false;
		Application.LoadLevel(level);
		yield return null;
		StartCoroutine(Open(0.5f));
	}
	
	public void TriggerBossWarning(bool loadNewLevel, string levelName) {
		StartCoroutine(BossWarningSequence(loadNewLevel, levelName));
	}
	
	/// <summary>
	/// The doors close and the warning starts 0.75 s later. For a new level, ActivateBossWarning
	/// handles the load and the teardown. Otherwise the warning stays up 3 s, is taken down, the
	/// doors reopen 0.5 s later and the weapons are reactivated 2 s after that.
	/// </summary>
	private IEnumerator BossWarningSequence(bool loadNewLevel, string levelName) {
		closeSound.Play();
		anim.Play("close");
		
		yield return new WaitForSeconds(0.75f);
		
		if (loadNewLevel) {
			StartCoroutine(ActivateBossWarning(levelName, loadNewLevel));
		} else {
			StartCoroutine(ActivateBossWarning(string.Empty, false));
			yield return new WaitForSeconds(3f);
			StartCoroutine(DeactivateBossWarning(false));
			yield return new WaitForSeconds(0.5f);
			openSound.Play();
			anim.Play("open");
			yield return new WaitForSeconds(2f);
			Global.currentWeaponsController.StartCoroutine("Activate");
		}
	}
	
	/// <summary>
	/// The warning shows at once. It flashes white at 0.5 s and turns on the red overlay at 0.6 s.
	/// </summary>
	private IEnumerator ActivateBossWarning(string levelName, bool loadNewLevel) {
		bossWarningAudio.Play();
		bossWarningObject.SetActive(true);
		bossWarningAnim.Play("activate");
		
		yield return new WaitForSeconds(0.5f);
		
		Global.whiteFlash.StartCoroutine("TimedFlash", 0.2f);
		
		yield return new WaitForSeconds(0.1f);
		
		bossWarningRedOverlay.enabled = true;
		
		if (loadNewLevel) {
			yield return new WaitForSeconds(0.5f);
			
			// The stats are copied into locals before the load. They are passed to
			// Global.levelController one frame after LoadLevel, once the load has taken place.
			bool DeathBonus = Global.levelController.PlayerHasNoDeathBonus;
			int tLevelScore = Global.levelController.levelScore;
			int tLevelCredits = Global.levelController.levelCredits;
			int tTotalEnemies = Global.levelController.totalEnemies;
			int tDestroyedEnemies = Global.levelController.destroyedEnemies;
			
			Application.LoadLevel(levelName);
			yield return null;
			
			Global.levelController.TransferPlayerStatus(DeathBonus, tLevelScore, tLevelCredits, tTotalEnemies, tDestroyedEnemies);
			
			yield return new WaitForSeconds(0.5f);
			
			// When a secondary weapon exists, it is reset to one loaded shot and the HUD loader is
			// redrawn to match.
			if (Global.currentSecondaryWeaponController != null) {
				Global.currentSecondaryWeaponController.loadedShots = 1;
				Global.currentWeaponsController.RefreshSecondaryLoader(Global.currentSecondaryWeaponController.loadedShots);
			}
			
			StartCoroutine(DeactivateBossWarning(true));
		}
	}
	
	/// <summary>
	/// Waits for the deactivate animation to finish before disabling the warning object. The doors
	/// are reopened here only for a new level, because the same-level path in BossWarningSequence
	/// opens them itself.
	/// </summary>
	private IEnumerator DeactivateBossWarning(bool asNewLevel) {
		bossWarningAnim.Play("deactivate");
		Global.whiteFlash.StartCoroutine("TimedFlash", 0.5f);
		
		yield return new WaitForSeconds(0.25f);
		
		bossWarningRedOverlay.enabled = false;
		
		while (bossWarningAnim.isPlaying) {
			yield return null;
		}
		
		Debug.Log("Warning sequence complete");
		bossWarningObject.SetActive(false);
		
		if (asNewLevel) {
			openSound.Play();
			anim.Play ("open");
		}
	}
}
