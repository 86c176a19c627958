/*
 * Runs the firepower menu by spawning its prefab windows and shuttling between them. A weapon slot
 * button opens a stats window and a generated list window configured to call back PurchaseWeapon,
 * and records the slot's preference tag. Once the list window is destroyed, the firepower menu is
 * spawned again. PurchaseWeapon clears pooled projectiles, saves the chosen weapon into the slot,
 * then reloads the ship's weapons and restarts test fire. ReturnToIntermission plays a timed
 * transition back to the intermission camera and menu.
 */
using UnityEngine;
using System.Collections;

public class MenuFirepowerController : MonoBehaviour
{
    /// <summary>
    /// Cached result of the scene lookup done in Instance.
    /// </summary>
    static MenuFirepowerController cont;
	
    public Transform menuFirepower;
    public Transform menuWeaponStats;
    public Transform menuWeaponStatsSimple;
    public Transform menuWindow;
    
    public AudioController audioBuyWeapon;

    public CommonObjectShakeActivator shaker;

    //the weapon window active
    Transform weaponStatsWindow;

    /// <summary>
    /// Slot tag from the last opened weapon window, which PurchaseWeapon reads to decide which slot
    /// to save into.
    /// </summary>
    string prefToSaveAs;

    public static MenuFirepowerController Instance()
    {
        // Searches the scene only while no instance is cached. It logs an error and returns null
        // when none exists.
        if (!cont)
        {
            cont = (MenuFirepowerController)FindObjectOfType(typeof(MenuFirepowerController));
            if (!cont)
                Debug.LogError("No script found!");
        }
        return cont;
    }

    public void Activate()
    {
        RevealFirepowerMenu();
        Global.hudCreditsDisplay.Reveal();
        SetPlayerSkin();
    }

    void SetPlayerSkin()
    {
        GameObject.Find("playerHorizon_mesh_base").GetComponent<SkinPaintToShip>().Paint();
    }

    /// <summary>
    /// The steps run in a timed order: shake, stop test fire and hide credits, then close the blast
    /// doors after 0.25 s. After another 0.5 s it swaps to the intermission camera with fog on, and
    /// 0.5 s later it reveals the main menu and credits, about 1.25 s in all.
    /// </summary>
    public IEnumerator ReturnToIntermission()
    {
        shaker.ManualShake(2);
        Global.playerShip.DeactivateWeaponTestFire();
        Global.hudCreditsDisplay.Hide();
        yield return new WaitForSeconds(0.25f);
        Global.hudBlastDoors.Transition(0);
        yield return new WaitForSeconds(0.5f);
        MenuIntermissionController.Instance().cameraIntermission.enabled = true;
        MenuIntermissionController.Instance().cameraFirepower.enabled = false;
        RenderSettings.fog = true;
        yield return new WaitForSeconds(0.5f);
        MenuIntermissionController.Instance().RevealMenuIntermissionMain();
        Global.hudCreditsDisplay.Reveal();
    }
    
    /// <summary>
    /// Spawns the menu prefab at the origin and shows the banner ad. Callers here ignore the
    /// returned transform.
    /// </summary>
    Transform RevealFirepowerMenu()
    {
        Transform toReturn = Instantiate(menuFirepower, Vector3.zero, Quaternion.identity) as Transform;
        GameAdController.Instance().RevealBannerAd();
        return toReturn;
    }

    Transform RevealWindowMenu()
    {
        Transform toReturn = Instantiate(menuWindow, Vector3.zero, Quaternion.identity) as Transform;
        return toReturn;
    }

    Transform RevealWeaponStats()
    {
        Transform toReturn = Instantiate(menuWeaponStats, Vector3.zero, Quaternion.identity) as Transform;
        return toReturn;
    }

    Transform RevealWeaponStatsSimple()
    {
        Transform toReturn = Instantiate(menuWeaponStatsSimple, Vector3.zero, Quaternion.identity) as Transform;
        return toReturn;
    }

    /// <summary>
    /// Each slot loader hides the banner ad before opening its window, and the firepower menu shows
    /// it again when it is respawned.
    /// </summary>
    public void LoadPrimaryLeft()
    {
        shaker.ManualShake(5);
        GameAdController.Instance().HideBannerAd();
        StartCoroutine(LoadWeaponWindow("Primary Weapons",  "WEAPON_PRIMARY_LEFT"));
    }

    public void LoadPrimaryRight()
    {
        shaker.ManualShake(5);
        GameAdController.Instance().HideBannerAd();
        StartCoroutine(LoadWeaponWindow("Primary Weapons", "WEAPON_PRIMARY_RIGHT"));
    }

    public void LoadSupport()
    {
        shaker.ManualShake(5);
        GameAdController.Instance().HideBannerAd();
        StartCoroutine(LoadWeaponWindow("Support Weapons", "WEAPON_SUPPORT"));
    }

    public void LoadSecondary()
    {
        shaker.ManualShake(5);
        GameAdController.Instance().HideBannerAd();
        StartCoroutine(LoadWeaponWindow("Secondary Weapons", "WEAPON_SECONDARY"));
    }

    public IEnumerator LoadWeaponWindow(string group, string prefTag)
    {
        // Only the secondary group gets the simple stats window.
        if (group != "Secondary Weapons")
            weaponStatsWindow = RevealWeaponStats();
        else
            weaponStatsWindow = RevealWeaponStatsSimple();
        Transform newWindow = RevealWindowMenu();
        HudWindowMenuGenerate wgen = newWindow.GetComponent<HudWindowMenuGenerate>();
        // The list window is handed this controller and a method name, so picking a weapon calls
        // PurchaseWeapon here.
        wgen.Configure(group, prefTag, this, "PurchaseWeapon");
        prefToSaveAs = prefTag;

        // Polls each frame, since a destroyed Unity object compares as false, and then respawns
        // the firepower menu.
        while (newWindow)
            yield return null;

        RevealFirepowerMenu();
    }

    public void RemoveWeaponStatsWindow()
    {
        // Plays the exit animation of the stats window through its CommonAnimate. The field is not
        // cleared, so later calls reach the same reference.
        if (weaponStatsWindow != null)
        {
            weaponStatsWindow.GetComponent<CommonAnimate>().StartCoroutine("Trigger");
        }
    }

    public void PurchaseWeapon(InventoryController controller)
    {
        // Despawns every projectile tagged Drone or ProjectilePlayer from the Projectiles pool,
        // and every one tagged EffectsProjectile from the Effects pool.
        var bullets = GameObject.FindGameObjectsWithTag("Drone");
        foreach (var bullet in bullets)
            PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(bullet.transform);
        var killBullets = GameObject.FindGameObjectsWithTag("EffectsProjectile");
        foreach (var b in killBullets)
            PathologicalGames.PoolManager.Pools["Effects"].Despawn(b.transform);
        var bulletsPlayer = GameObject.FindGameObjectsWithTag("ProjectilePlayer");
        foreach (var b in bulletsPlayer)
            PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(b.transform);

        shaker.ManualShake(5);

        switch (prefToSaveAs)
        {
            // Both primary slots save through SetPrimaryWeapon. An unmatched tag saves nothing,
            // though the sound and reload below still run.
            case "WEAPON_PRIMARY_LEFT":
            case "WEAPON_PRIMARY_RIGHT":
                GameUserState.Instance().SetPrimaryWeapon(controller.transform);
                break;
            case "WEAPON_SUPPORT":
                GameUserState.Instance().SetSupportWeapon(controller.transform);
                break;
            case "WEAPON_SECONDARY":
                GameUserState.Instance().SetSecondaryWeapon(controller.transform);
                break;
        }
        audioBuyWeapon.Play();
        // Reloads the ship's weapons from the saved state, then restarts test fire so the new
        // weapon is shown.
        Global.playerShip.GetComponent<VehicleSpawnWeapons>().LoadSavedWeapons();
        Global.playerShip.ActivateWeaponTestFire();
    }
}
