/*
 * Holds static fields that scripts read and write directly to share settings, level progress, and
 * references to the active player, cameras, HUD and controllers without passing references between
 * them. Static values belong to the class rather than any attached instance, so they keep their
 * contents across scene loads until code changes them. Reference fields start as null until some
 * script assigns them.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    public static int settingsSoundVolume = 100;

    public static int settingsMusicVolume = 100;

    public static bool playerIsAlive = true;

    /// <summary>
    /// Evaluates to 0.25.
    /// </summary>
    public static float playerDamageMultiplier = 25.0f / 100.0f;

    public static int leaveEarlyCreditCollect = 0;

    /// <summary>
    /// Two fields declared on one line; these start values apply until code changes them.
    /// </summary>
    public static int credits = 500, levelCredits = 666;

    /// <summary>
    /// Like the other object references below, this is null until another script assigns it.
    /// </summary>
    public static GameObject blackFader;

    public static bool playerActive;

    public static string currentLevel;

    public static bool allowMovement;

    public static bool playerTranslateToGlideSpace = true;

    public static Vector3 playerGlideSpaceVector;

    public static HudWeaponsController[] weaponsControllers;

    public static HudWeaponsController currentWeaponsController;

    public static bool allowFiring;

    public static WeaponSecondaryController currentSecondaryWeaponController;

    public static bool cancelAllAudio;

    public static LevelController levelController;

    public static GameObject levelPrefs;

    public static LevelFxSun levelSun;

    public static AudioController currentMusic;

    public static int levelScore;

    public static int levelEnemiesDestroyed;

    public static int levelTotalEnemies;

    public static EnemyController lastEnemySpawn;

    public static InventoryIndex inventoryIndex;

    public static InventoryController currentInventory;

    public static int skill;

    public static Transform playerZone;

    public static CameraAttach cameraAttach;

    public static PlayerZoneController playerZoneController;

    public static Camera hudCamera;

    public static Camera topCamera;

    public static VehicleShipController playerShip;

    public static HudPauseButton hudPauseButton;

    public static HudScoreCounter hudScoreCounter;

    public static HudBlastDoors hudBlastDoors;

    public static HudWhiteFlash whiteFlash;

    public static HudCreditsDisplay hudCreditsDisplay;

    public static HudCreditsDisplay hudCreditsDisplayIngame;

    public static EnemyBossBar bossBar;

    public static GameObject hudDeniedText;

    public static Vector3 shakeVector;

    public static Renderer redHaze;

    public static HudVignette hudVignette;

    public static Vector2 touchGoal;

    public static bool goStraightToLevelSelect;

    public static GameSwitchIfGameStarted gameSwitcher;

    public static SystemWiper systemWiper;

    public static bool transitionGotoGarage;

    public static bool inIntermission;

    public static int menuUseIndex;
}
