/*
 * Runs the level select screen. Activate shows the level slider, removes padlocks from unlocked
 * buttons, selects the user's next level after a short delay, and reveals the options menu and the
 * info rows. Selecting a level sets currentLevel and levelTarget, which Update uses to slide the
 * strip, and starts coroutines that fade the background and fill the title and score rows. The
 * public coroutines leave or overlay the screen: playing a mission, returning to the intermission,
 * toggling intel, or showing leaderboards or achievements after an optional login prompt. Most of
 * them hide the rows and slider first and restore them with ResetLevelSelectDisplay and a new
 * options menu.
 */
using UnityEngine;
using System.Collections;

public class MenuLevelSelectController : MonoBehaviour
{
    private static MenuLevelSelectController cont;

    public Transform menuLevelSelect;
    public Transform promptGooglePlayLogin;

    public MenuRowInfo rowTitle;
    public MenuRowInfo rowScore;
    public MenuRowInfo rowCredits;

	public RendererAnimateMaterialCurve fader;
	public Renderer background;

    public TextMesh topScoreMesh;

    /// <summary>
    /// When true, UpdateInformation and PlayMission treat every level as unlocked; CheckUnlocks
    /// does not read it.
    /// </summary>
    public bool debugUnlockAll = false;

    /// <summary>
    /// Latest options menu instance; ViewIntel triggers on it, so RevealLevelSelectMenu must have
    /// run first.
    /// </summary>
    private Transform optionsMenu;
    public Transform levelSlider;

    public GameObject intelButton;

    private Transform levelTarget;
    /// <summary>
    /// Index shared by LevelInformation, CasualLevelsUnlocked, LevelScores and levelButtons.
    /// </summary>
    private int currentLevel = 0;
    public Transform[] levelButtons;

    private bool intelActive = false;
    /// <summary>
    /// While set, ViewIntel ignores further calls, so overlapping show and hide transitions can't
    /// start.
    /// </summary>
    private bool intelViewingBusy = false;

    public RendererLerpMaterial fadeBackgroundOut;
    public RendererLerpMaterial fadeBackgroundIn;

    /// <summary>
    /// Returns the cached instance, or finds the first one in the scene; if there is none it logs
    /// an error and returns null.
    /// </summary>
    public static MenuLevelSelectController Instance()
    {
        if (!cont)
        {
            cont = FindObjectOfType(typeof(MenuLevelSelectController)) as MenuLevelSelectController;
            if (!cont)
            {
                Debug.LogError("No script found!");
            }
        }
        return cont;
    }

    /// <summary>
    /// Padlocks update at once; the selection comes at 0.15 s, the rows at 0.2 and 0.25 s and the
    /// options menu at 0.5 s.
    /// </summary>
    public void Activate()
    {
        levelSlider.gameObject.SetActive(true);
        StartCoroutine(DelaySelect());
        CheckUnlocks();

        if (!levelSlider.gameObject.activeSelf)
        {
            levelSlider.gameObject.SetActive(true);
        }

        StartCoroutine(DelayedRevealOptions());
        StartCoroutine(RevealRows());
    }

    private IEnumerator DelaySelect()
    {
        yield return new WaitForSeconds(0.15f);
        SelectLevelByName(GameUserState.Instance().NextLevel);
    }

    private IEnumerator RevealRows()
    {
        yield return new WaitForSeconds(0.2f);
        rowTitle.gameObject.SetActive(true);
        rowTitle.StartCoroutine("Reveal");
        yield return new WaitForSeconds(0.05f);
        rowScore.gameObject.SetActive(true);
        rowScore.StartCoroutine("Reveal");
        yield return new WaitForSeconds(0.05f);
    }

    void Start()
    {
        // The slider stays hidden until Activate.
        levelSlider.gameObject.SetActive(false);
    }

    IEnumerator DelayedRevealOptions()
    {
        yield return new WaitForSeconds(0.5f);
        RevealLevelSelectMenu();
    }

    IEnumerator DelayedRevealOptions2()
    {
        // Same as DelayedRevealOptions but with a 3.5 s delay.
        yield return new WaitForSeconds(3.5f);
        RevealLevelSelectMenu();
    }

    Transform RevealLevelSelectMenu()
    {
        Transform oI = (Transform)Instantiate(menuLevelSelect, Vector3.zero, Quaternion.identity);
        // Each reveal replaces the reference, so only the newest options menu is reachable.
        optionsMenu = oI;
        return oI;
    }

    Transform RevealGooglePlayLogin()
    {
        Transform oI = (Transform)Instantiate(promptGooglePlayLogin, Vector3.zero, Quaternion.identity);
        return oI;
    }

    public void ChangeLevel(int levelNumber)
    {
        // levelNumber is 1-based: ChangeLevel(1) selects LevelInformation[0].
        SelectLevelByName(GameMasterObjectLookup.Instance().LevelInformation[levelNumber - 1].levelDataName);
    }

    void CheckUnlocks()
    {
        for (int i = 0; i < GameMasterObjectLookup.Instance().LevelInformation.Length; ++i)
        {
            GameMasterObjectLookup.LevelInfo l = GameMasterObjectLookup.Instance().LevelInformation[i];

            // A level counts as unlocked if flagged, or if its name matches the first entry's, so
            // the first level never shows a padlock; entries beyond the button array are skipped.
            if (GameUserState.Instance().CasualLevelsUnlocked[i] || (l.levelDataName == GameMasterObjectLookup.Instance().LevelInformation[0].levelDataName))
            {
                if (i < levelButtons.Length)
                    levelButtons[i].GetComponent<MenuLevelSelectLock>().padlockObject.SetActive(false);
            }
        }
    }

    void CheckIntel()
    {
        // GetInt returns 0 for a missing key, so a level with no stored intel keeps the button
        // hidden.
        if (PlayerPrefs.GetInt("INTEL_COLLECTED_" + GameMasterObjectLookup.Instance().LevelInformation[currentLevel].levelDataName) == 1)
        {
            intelButton.SetActive(true);
        }
        else
        {
            intelButton.SetActive(false);
        }
    }

    void SelectLevelByName(string name)
    {
        bool enable = false;
        for (int i = 0; i < GameMasterObjectLookup.Instance().LevelInformation.Length; ++i)
        {
            GameMasterObjectLookup.LevelInfo l = GameMasterObjectLookup.Instance().LevelInformation[i];

            // The first name match wins; if nothing matches, for example when NextLevel is empty,
            // the code below falls back to index 0.
            if (l.levelDataName == name)
            {
                enable = true;
                levelTarget = levelButtons[i];
                levelTarget.GetComponent<HudButtonPressGrow>().Trigger();
                currentLevel = i;
                StartCoroutine(UpdateInformation(l));
                StartCoroutine(UpdateBackground(l));
                CheckIntel();
                break;
            }
        }

        if (!enable)
        {
            levelTarget = levelButtons[0];
            levelTarget.GetComponent<HudButtonPressGrow>().Trigger();
            currentLevel = 0;
            StartCoroutine(UpdateInformation(GameMasterObjectLookup.Instance().LevelInformation[0]));
            StartCoroutine(UpdateBackground(GameMasterObjectLookup.Instance().LevelInformation[0]));
        }
    }

    IEnumerator UpdateBackground(GameMasterObjectLookup.LevelInfo li)
    {
        // The fader starts first, and the texture swaps 0.2 s later.
        fader.StartCoroutine("Trigger");
        yield return new WaitForSeconds(0.2f);
        background.material.SetTexture("_MainTex", li.levelTexture);
    }

    IEnumerator UpdateInformation(GameMasterObjectLookup.LevelInfo li)
    {
        yield return new WaitForSeconds(0.05f);
        // Same unlock rule as PlayMission; locked levels show "??" and "0" instead of their name
        // and score.
        if (GameUserState.Instance().CasualLevelsUnlocked[currentLevel] || li.levelDataName == GameMasterObjectLookup.Instance().LevelInformation[0].levelDataName || debugUnlockAll)
        {
            rowTitle.SetData(li.levelName);
            yield return new WaitForSeconds(0.05f);
            rowScore.SetData(GameUserState.Instance().LevelScores[currentLevel].ToString());

            // This flag decides whether the score row is labelled as the total game score or the
            // level's top score.
            if (GameMasterObjectLookup.Instance().LevelInformation[currentLevel].useScoreAsTotalScore)
            {
                topScoreMesh.text = "TOTAL GAME SCORE";
            }
            else
            {
                topScoreMesh.text = "TOP SCORE";
            }
        }
        else
        {
            rowTitle.SetData("??");
            yield return new WaitForSeconds(0.05f);
            rowScore.SetData("0");
            yield return new WaitForSeconds(0.05f);
        }
    }
    
    void Update()
    {
        if ((levelSlider) && (levelTarget))
        {
            // The strip's x eases toward the negative of the target button's local x, so the
            // selected button lines up at x 0; at 60 fps about a sixth of the gap closes each
            // frame.
            levelSlider.localPosition = new Vector3(Mathf.Lerp(levelSlider.localPosition.x, -levelTarget.localPosition.x, 10f * Time.deltaTime),
                levelSlider.localPosition.y,
                levelSlider.localPosition.z);
        }
    }

    /// <summary>
    /// Reverses OpenLevelSelectMenu: the rows hide, the doors run about 0.35 s later, cameras swap
    /// back with fog on 0.5 s after that, and the main menu appears after another 0.5 s.
    /// </summary>
    public IEnumerator ReturnToIntermission()
    {
        intelButton.SetActive(false);
        rowTitle.StartCoroutine("Hide");
        yield return new WaitForSeconds(0.05f);
        rowScore.StartCoroutine("Hide");
        yield return new WaitForSeconds(0.05f);

        yield return new WaitForSeconds(0.25f);
        Global.hudBlastDoors.Transition(0);
        yield return new WaitForSeconds(0.5f);
        levelSlider.gameObject.SetActive(false);
        MenuIntermissionController.Instance().cameraIntermission.enabled = true;
        MenuIntermissionController.Instance().cameraLevelSelect.enabled = false;
        RenderSettings.fog = true;
        yield return new WaitForSeconds(0.5f);
        MenuIntermissionController.Instance().RevealMenuIntermissionMain();
        Global.hudCreditsDisplay.Reveal();
    }

    public IEnumerator PlayMission()
    {
        // Locked levels don't load; the options menu is re-instantiated after 0.2 s plus
        // DelayedRevealOptions' 0.5 s.
        if (GameUserState.Instance().CasualLevelsUnlocked[currentLevel] || 
            GameMasterObjectLookup.Instance().LevelInformation[currentLevel].levelDataName == GameMasterObjectLookup.Instance().LevelInformation[0].levelDataName || debugUnlockAll)
        {
            fadeBackgroundOut.StartCoroutine("Trigger");
            levelSlider.gameObject.SetActive(false);
            rowTitle.StartCoroutine("Hide");
            yield return new WaitForSeconds(0.05f);
            rowScore.StartCoroutine("Hide");
            yield return new WaitForSeconds(0.05f);

            yield return new WaitForSeconds(0.2f);
            Global.hudBlastDoors.RequestSwitchLevel(GameMasterObjectLookup.Instance().LevelInformation[currentLevel].levelDataName, 0, 1f, 0f);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(DelayedRevealOptions());
        }
    }

    /// <summary>
    /// Toggles the intel view; the busy flag stays set for about 2.1 s when opening and 1.5 s when
    /// closing.
    /// </summary>
    public IEnumerator ViewIntel()
    {
        if (!intelViewingBusy)
        {
            intelViewingBusy = true;
            if (intelActive)
            {
                intelActive = false;
                MenuIntelDisplay.Instance().StartCoroutine("HideIntel");
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(ResetLevelSelectDisplay());
                StartCoroutine(DelayedRevealOptions());
                yield return new WaitForSeconds(1f);
                intelViewingBusy = false;
            }
            else
            {
                intelActive = true;
                fadeBackgroundOut.StartCoroutine("Trigger");
                levelSlider.gameObject.SetActive(false);
                // optionsMenu must already exist here, or this line throws.
                optionsMenu.GetComponent<CommonTriggerTimed>().Trigger();
                rowTitle.StartCoroutine("Hide");
                yield return new WaitForSeconds(0.05f);
                rowScore.StartCoroutine("Hide");
                yield return new WaitForSeconds(0.05f);
                MenuIntelDisplay.Instance().DisplayIntel(GameMasterObjectLookup.Instance().LevelInformation[currentLevel].levelIntelTexture);
                yield return new WaitForSeconds(2f);
                intelViewingBusy = false;
            }
        }
    }

    /// <summary>
    /// Restores what the leaving paths hid: intel button state, background, slider and both rows.
    /// </summary>
    IEnumerator ResetLevelSelectDisplay()
    {
        CheckIntel();
        fadeBackgroundIn.StartCoroutine("Trigger");
        levelSlider.gameObject.SetActive(true);
        rowTitle.gameObject.SetActive(true);
        rowTitle.StartCoroutine("Reveal");
        yield return new WaitForSeconds(0.05f);
        rowScore.gameObject.SetActive(true);
        rowScore.StartCoroutine("Reveal");
        yield return new WaitForSeconds(0.05f);
    }

    /// <summary>
    /// Passes the current level's score and leaderboard id, then restores the menu after 1 s.
    /// </summary>
    public IEnumerator RevealLeaderboard()
    {
        GooglePlayController.Instance().RevealLeaderboard(
            GameUserState.Instance().LevelScores[currentLevel],
            GameMasterObjectLookup.Instance().LevelInformation[currentLevel].leaderboardId);
        yield return new WaitForSeconds(1f);
        StartCoroutine(DelayedRevealOptions());
        StartCoroutine(ResetLevelSelectDisplay());
    }

    public IEnumerator LoadLevelLeaderboard()
    {
        intelButton.SetActive(false);
        fadeBackgroundOut.StartCoroutine("Trigger");
        levelSlider.gameObject.SetActive(false);
        rowTitle.StartCoroutine("Hide");
        yield return new WaitForSeconds(0.05f);
        rowScore.StartCoroutine("Hide");
        yield return new WaitForSeconds(0.05f);

        // When not logged in, shows the login prompt, waits until it is destroyed, then checks the
        // login state again.
        if (!GooglePlayController.Instance().loggedIn)
        {
            Transform login = RevealGooglePlayLogin();
            while (login != null)
            {
                yield return null;
            }

            if (GooglePlayController.Instance().loggedIn)
            {
                StartCoroutine(RevealLeaderboard());
            }
            else
            {
                StartCoroutine(DelayedRevealOptions());
                StartCoroutine(ResetLevelSelectDisplay());
            }
        }
        else
        {
            // An already logged-in user still waits 2 s before the leaderboard opens.
            yield return new WaitForSeconds(2f);
            StartCoroutine(RevealLeaderboard());
        }
    }

    /// <summary>
    /// Same flow as LoadLevelLeaderboard, but it ends in the achievements UI.
    /// </summary>
    public IEnumerator LoadGlobalAccolades()
	{
        intelButton.SetActive(false);
        fadeBackgroundOut.StartCoroutine("Trigger");
        levelSlider.gameObject.SetActive(false);
        rowTitle.StartCoroutine("Hide");
		yield return new WaitForSeconds(0.05f);
        rowScore.StartCoroutine("Hide");
        yield return new WaitForSeconds(0.05f);

        if (!GooglePlayController.Instance().loggedIn)
        {
            Transform login = RevealGooglePlayLogin();
            while (login != null)
            {
                yield return null;
            }

            if (GooglePlayController.Instance().loggedIn)
            {
                StartCoroutine(RevealAchivements());
            }
            else
            {
                StartCoroutine(DelayedRevealOptions());
                StartCoroutine(ResetLevelSelectDisplay());
            }
        }
        else
        {
            yield return new WaitForSeconds(2f);
            StartCoroutine(RevealAchivements());
        }
        yield return null;
	}
	
	public IEnumerator RevealAchivements()
	{
        Social.ShowAchievementsUI();
        yield return new WaitForSeconds(1f);
        StartCoroutine(DelayedRevealOptions());
        StartCoroutine(ResetLevelSelectDisplay());
	}
}
