/*
 * Runs the intermission scene between levels. On Start it sets the intermission flag, instantiates
 * the player, applies the saved ship skin and creates a banner ad. A coroutine then waits for the
 * game switcher and any pending unlock menu before it reveals the main intermission menu and the
 * HUD credits. The public Load and Goto methods shake the camera and hand off to level select,
 * firepower, the paint window or the next level, mostly through blast-door transitions that swap
 * the enabled camera. cameraMovementAllowed gates garage camera orbiting: revealing the main menu
 * turns it on and opening a window turns it off.
 */
using UnityEngine;
using System.Collections;

public class MenuIntermissionController : MonoBehaviour
{
    /// <summary>
    /// Cached instance, filled by the first Instance() call.
    /// </summary>
    private static MenuIntermissionController cont;

    public Transform player;

    public Transform menuUnlocks;
    public Transform menuIntermissionMain;
    public Transform menuWindow;
    public Transform menuWeaponStatsSimple;

    public Camera cameraIntermission;
    public Camera cameraFirepower;
    public Camera cameraLevelSelect;

    public AudioController audioBuyPaintjob;
    public ParticleSystem sprayFX;
    public CommonTriggerTimed sprayFlash;

    private CommonObjectShakeActivator shaker;
    private Transform weaponStatsWindow;
    public Renderer shipBaseIntermission;

    /// <summary>
    /// Orbit input from outside: AddInputVelocity adds to it, and FixedUpdate decays it and applies
    /// it to the two pivots.
    /// </summary>
    [HideInInspector] public Vector2 inputVelocity;

    public Transform garageCameraPivotX;
    public Transform garageCameraPivotY;
    /// <summary>
    /// Stays false until the opening unlock sequence has revealed the main menu.
    /// </summary>
    private bool cameraMovementAllowed = false;

    /// <summary>
    /// Returns the cached instance, or finds the first one in the scene; if there is none it logs
    /// an error and returns null.
    /// </summary>
    public static MenuIntermissionController Instance()
    {
        if (!cont)
        {
            cont = FindObjectOfType(typeof(MenuIntermissionController)) as MenuIntermissionController;
            if (!cont)
            {
                Debug.LogError("No script found!");
            }
        }
        return cont;
    }

    // Use this for initialization
    void Awake()
    {
        // The shake component must sit on the intermission camera, because every Load method calls
        // shaker.
        shaker = cameraIntermission.GetComponent<CommonObjectShakeActivator>();
    }
    
    void Start()
    {
        if (!Global.inIntermission)
        {
            Global.inIntermission = true;
		}
	
		Transform oI = (Transform)Instantiate(player, Vector3.zero, Quaternion.identity);
        StartCoroutine(ConfigurePlayer());

        // Without the persistent _Global object the init scene is loaded instead; the coroutines
        // above have already been started by then.
        if (!GameObject.Find("_Global"))
        {
            Application.LoadLevel("init");
        }

        StartCoroutine(CheckUnlocks());

        SetShipSkin();

        GameAdController.Instance().CreateBannerAd(GameAdController.AdType.Intermission);
    }

    IEnumerator CheckUnlocks()
    {
        if (Global.gameSwitcher)
        {
            // Waits frame by frame until the switcher allows passage; this is skipped when there
            // is no switcher.
            while (!Global.gameSwitcher.allowPassage)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(1f);

        if(GameUserState.Instance().PendingUnlocks.Count > 0)
        {
            Transform mi = RevealMenuUnlocks();
            // A destroyed Unity object tests as false, so this holds until the unlock menu
            // destroys itself.
            while(mi)
            {
                yield return null;
            }
        }

        RevealMenuIntermissionMain();
        Global.hudCreditsDisplay.SyncCredits();
        Global.hudCreditsDisplay.RevealVisibility();
        Global.hudCreditsDisplay.Reveal();

        cameraMovementAllowed = true;

        StartCoroutine(CheckAchivements());
    }

    IEnumerator CheckAchivements()
    {
        yield return new WaitForSeconds(0.25f);
        // The loop starts at 1: when entry i is unlocked, the achievement of entry i-1 is reported
        // at 100%, so unlocking index 2 completes index 1's achievement. Reports are spaced 0.1 s
        // apart, and the callback ignores success.
        for (int i = 1; i < GameMasterObjectLookup.Instance().LevelInformation.Length; ++i)
        {
            if (GameUserState.Instance().CasualLevelsUnlocked[i])
            {
                Social.ReportProgress(GameMasterObjectLookup.Instance().LevelInformation[i-1].achievementId, 100.0f, (bool success) => {
                });
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    IEnumerator ConfigurePlayer()
    {
        // In-game credits are hidden at once, and the camera attach object is deactivated one
        // frame later.
        Global.hudCreditsDisplayIngame.HideVisibility();
        yield return null;
        Global.cameraAttach.gameObject.SetActive(false);
    }

    Transform RevealMenuUnlocks()
    {
        Transform oI = (Transform)Instantiate(menuUnlocks, Vector3.zero, Quaternion.identity);
        return oI;
    }

    /// <summary>
    /// The level select's return path calls this as well; it restores the banner ad and camera
    /// orbiting, undoing RevealMenuWindow.
    /// </summary>
    public Transform RevealMenuIntermissionMain()
    {
        Global.hudPauseButton.Activate(false);
        Transform oI = (Transform)Instantiate(menuIntermissionMain, Vector3.zero, Quaternion.identity);
        GameAdController.Instance().RevealBannerAd();
        cameraMovementAllowed = true;
        return oI;
    }

    /// <summary>
    /// A window hides the banner and freezes orbiting until RevealMenuIntermissionMain runs again.
    /// </summary>
    Transform RevealMenuWindow()
    {
        Transform oI = (Transform)Instantiate(menuWindow, Vector3.zero, Quaternion.identity);
        GameAdController.Instance().HideBannerAd();
        cameraMovementAllowed = false;
        return oI;
    }

    Transform RevealWeaponStatsSimple()
    {
        Transform oI = (Transform)Instantiate(menuWeaponStatsSimple, Vector3.zero, Quaternion.identity);
        return oI;
    }

    /// <summary>
    /// The doors transition 0.25 s after the HUD hides, and the camera swap comes 0.5 s later with
    /// fog off; the level select's ReturnToIntermission reverses these steps.
    /// </summary>
    IEnumerator OpenLevelSelectMenu()
    {
        Global.hudPauseButton.Deactivate(false);
        Global.hudCreditsDisplay.Hide();
        yield return new WaitForSeconds(0.25f);
        Global.hudBlastDoors.Transition(0);
        yield return new WaitForSeconds(0.5f);
        cameraLevelSelect.enabled = true;
        cameraIntermission.enabled = false;
        RenderSettings.fog = false;
        MenuLevelSelectController.Instance().Activate();
    }

    public void RefreshWeaponFirepower()
    {
        if(!Global.allowFiring)
        {
            Global.allowFiring = true;
        }

        Global.playerShip.ActivateWeaponTestFire();
    }

    /// <summary>
    /// Same door timing as level select, then the firepower controller activates 1 s after the
    /// doors and test fire starts 0.5 s after that.
    /// </summary>
    IEnumerator OpenFirepowerMenu()
    {
        Global.hudPauseButton.Deactivate(false);
        yield return new WaitForSeconds(0.25f);
        Global.hudBlastDoors.Transition(0);
        yield return new WaitForSeconds(0.5f);
        cameraFirepower.enabled = true;
        cameraIntermission.enabled = false;
        RenderSettings.fog = false;
        yield return new WaitForSeconds(0.5f);
        MenuFirepowerController.Instance().Activate();
        yield return new WaitForSeconds(0.5f);
        RefreshWeaponFirepower();
    }

    public void LoadFirePowerMenu()
    {
        shaker.ManualShake(2f);
        Global.hudCreditsDisplay.Hide();
        StartCoroutine(OpenFirepowerMenu());
    }

    public void LoadCustomPaintMenu()
    {
        Global.hudPauseButton.Deactivate(false);
        shaker.ManualShake(2f);
        StartCoroutine(RevealPaintMenu());
    }

	IEnumerator RevealPaintMenu()
	{
        shaker.ManualShake(2f);
        // Kept in a field so RemoveWeaponStatsWindow can animate this pane later.
        weaponStatsWindow = RevealWeaponStatsSimple();
        Transform newWindow = RevealMenuWindow();

        HudWindowMenuGenerate wgen = newWindow.GetComponent<HudWindowMenuGenerate>();
        // The generated window receives this controller and the method name PurchaseSkin.
        wgen.Configure("Skins", "SKIN_MAIN", this, "PurchaseSkin");

        // Waits until the window is destroyed, then returns to the main menu, which re-enables the
        // banner and orbiting.
        while (newWindow)
        {
            yield return null;
        }

        RevealMenuIntermissionMain();
	}

    public IEnumerator LoadLeaderboards()
    {
        shaker.ManualShake(2f);
        Global.hudCreditsDisplay.Hide();
        yield return new WaitForSeconds(0.5f);
        RevealMenuIntermissionMain();
        Global.hudCreditsDisplay.SyncCredits();
        Global.hudCreditsDisplay.Reveal();
    }

    public void LoadLevelSelect()
    {
        shaker.ManualShake(5f);
        StartCoroutine(OpenLevelSelectMenu());
    }

    public void GotoNextLevel()
    {
        Global.hudPauseButton.Deactivate(false);
        shaker.ManualShake(5f);
        Global.hudCreditsDisplay.Hide();
        Global.hudBlastDoors.RequestSwitchLevel(GameUserState.Instance().NextLevel, 0, 1.0f, 0.0f);
    }

	/// <summary>
	/// Saves the currently selected inventory item as the skin and plays the purchase effects;
	/// SetShipSkinDelayed swaps the ship texture 0.55 s later with a stronger shake.
	/// </summary>
	public void PurchaseSkin()
	{
        GameUserState.Instance().SetSkin(Global.inventoryIndex.currentInventorySelected.transform);
        audioBuyPaintjob.Play();
		sprayFX.Play(true);
        sprayFlash.StartCoroutine("Trigger");
        shaker.ManualShake(5f);
        StartCoroutine(SetShipSkinDelayed());
	}

    IEnumerator SetShipSkinDelayed()
    {
        yield return new WaitForSeconds(0.55f);
        shaker.ManualShake(30f);
        SetShipSkin();
    }

    public void RemoveWeaponStatsWindow()
    {
        if (weaponStatsWindow != null)
        {
            weaponStatsWindow.GetComponent<CommonAnimate>().StartCoroutine("Trigger");
        }
    }

    private void SetShipSkin()
    {
        // Reading Renderer.material gives this renderer its own material instance, so other
        // renderers sharing the material keep their texture.
        shipBaseIntermission.material.SetTexture("_MainTex", GameUserState.Instance().ShipSkin.GetComponent<SkinSet>().skinTexture);
    }

    public void AddInputVelocity(Vector2 vel)
    {
        // Scaled by deltaTime, so a steady input adds 2.5 × vel per second.
        inputVelocity += (vel * 2.5f) * Time.deltaTime;
    }

    void FixedUpdate()
    {
        // Decays toward zero on each step; with a 0.02 s step, t = 0.3, so each step keeps 70% of
        // the velocity.
        inputVelocity = new Vector2(Mathf.Lerp(inputVelocity.x, 0f, 15f * Time.deltaTime), Mathf.Lerp(inputVelocity.y, 0f, 15f * Time.deltaTime));

        if (cameraMovementAllowed)
        {
            // Orbit only while an object tagged Special2 exists and the HUD camera is enabled: yaw
            // is 75 and pitch 30 degrees per second per unit of velocity, with pitch inverted.
            if ((GameObject.FindGameObjectWithTag("Special2")) && (Global.hudCamera.enabled == true))
            {
                garageCameraPivotX.eulerAngles += new Vector3(0, inputVelocity.x * 75f, 0) * Time.deltaTime;
                garageCameraPivotY.eulerAngles += new Vector3(-inputVelocity.y * 30f, 0, 0) * Time.deltaTime;
            }

            // localEulerAngles.x reads in 0–360, so pitch is held between 340 (−20) and 30: for
            // example 45 snaps to 30 here and 300 snaps to 340 below.
            if (garageCameraPivotY.localEulerAngles.x > 30f)
            {
                if (garageCameraPivotY.localEulerAngles.x < 200f)
                {
                    garageCameraPivotY.localEulerAngles = new Vector3(30, 0f, 0f);
                }
            }

            if (garageCameraPivotY.localEulerAngles.x < 340f)
            {
                if (garageCameraPivotY.localEulerAngles.x > 200f)
                {
                    garageCameraPivotY.localEulerAngles = new Vector3(340, 0f, 0f);
                }
            }
        }
    }
}
