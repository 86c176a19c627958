/*
 * Plays the hub's garage through touches and checks purchases, the item window's state and what is
 * written to PlayerPrefs. OpenHub boots the global object, unlocks Laser, Plasma and the Chrome
 * skin, grants 400 credits and enters the hub. Tests then press HUD buttons by screen fraction and
 * window items by name, letting the Host clock run between presses so menu animations finish.
 */
using UnityEngine;
using Xunit;
using static IntermissionScenes;
using static TestScenes;

public class GarageTests : GameTest {
	GameUserState state;
	/// <summary>
	/// Index 0 is the starting weapon (Blaster in the listing), 1 Laser, 2 Plasma.
	/// </summary>
	InventoryController Primary(int i) { return GameMasterObjectLookup.Instance().PrimaryWeapons[i].GetComponent<InventoryController>(); }

	// the hub with Laser (100), Plasma (5000) and the Chrome skin (300) unlocked besides the defaults, and 400 credits
	void OpenHub() {
		state = Boot();
		state.AddUnlockGeneric(Primary(1).transform);
		state.AddUnlockGeneric(Primary(2).transform);
		state.AddUnlockGeneric(GameMasterObjectLookup.Instance().ShipSkins[1]);
		state.AddCredits(400);
		EnterHub();
	}

	HudWindowMenuGenerate OpenPrimaryWindow() {
		// The first main-row button opens the firepower menu, then the garage row's button opens
		// the left primary window.
		Press(0.1f, 0.05f);
		Host.Run(2f);
		Press(0.1f, 0.25f);
		Host.Run(1.5f);
		return Find<HudWindowMenuGenerate>();
	}

	[Fact]
	public void BuyingAWeaponSpendsItsCreditsEquipsItAndTestFiresIt() {
		OpenHub();
		HudWindowMenuGenerate window = OpenPrimaryWindow();
		string listed = "";
		foreach (HudButtonCommon b in Object.FindObjectsOfType(typeof(HudButtonCommon))) {
			listed += b.textName.text + " ";
			// Only the equipped item, index 0, shows its selection marker.
			Assert.Equal(b.controller == Primary(0), b.selectionDisplay.activeSelf);
		}
		// Railgun is missing because it was never unlocked.
		Assert.Equal("NONE Blaster Laser Plasma ", listed);
		Assert.Same(Primary(0), Global.inventoryIndex.currentInventorySelected);
		// Opened on an owned weapon, the purchase button shows the already-owned texture.
		Assert.Same(window.purchaseButtonAlreadyOwned, window.purchaseButtonRenderer.material.GetTexture("_MainTex"));
		Assert.True(Global.playerShip.weapons.primaryWeapon.testFire);

		PressItem("Laser");
		Host.Run(1.5f);
		HudWeaponStats stats = Find<HudWeaponStats>();
		Assert.Equal("Laser", stats.displayName.text);
		Assert.Equal("Laser description", stats.displayDescription.text);
		Assert.Equal(2f, stats.displayDamageBar.localScale.y, 2);
		Assert.Equal(0.16f, stats.displayFirerateBar.localScale.y, 2);
		Assert.Same(window.purchaseButtonPurchase, window.purchaseButtonRenderer.material.GetTexture("_MainTex"));

		// The purchase button at (0.5, 0.15): 400 − 100 for Laser leaves 300.
		Press(0.5f, 0.15f);
		Host.Run(0.5f);
		Assert.Equal(300, PlayerPrefs.GetInt("GRAGE_USET_SavedCredits"));
		Assert.Equal("Laser", PlayerPrefs.GetString("GRAGE_USET_PrimaryWeapon"));
		WeaponController gun = Global.playerShip.weapons.primaryWeapon;
		Assert.Equal("Laser(Clone)", gun.name);
		Assert.True(gun.testFire && gun.weaponActive);
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(ProjectileController)));
		// A destroyed Unity object compares as false, so the purchase closed the window.
		Assert.False(window);
		NoScriptErrors();
	}

	[Fact]
	public void TheEquippedWeaponAndATooExpensiveOneAreNotBought() {
		OpenHub();
		HudWindowMenuGenerate window = OpenPrimaryWindow();
		// Buying the weapon already equipped spends nothing.
		Press(0.5f, 0.15f);
		Assert.Equal(400, state.SavedCredits);
		PressItem("Plasma");
		Assert.Same(window.purchaseButtonTooExpensive, window.purchaseButtonRenderer.material.GetTexture("_MainTex"));
		Press(0.5f, 0.15f);
		Host.Run(0.5f);
		Assert.Equal(400, state.SavedCredits);
		Assert.Equal("", PlayerPrefs.GetString("GRAGE_USET_PrimaryWeapon"));
		Assert.Equal("Blaster(Clone)", Global.playerShip.weapons.primaryWeapon.name);
		Assert.True(window && window.menuActive);
		NoScriptErrors();
	}

	[Fact]
	public void AWeaponBoughtInTheRightPrimaryWindowIsSaved() {
		OpenHub();
		Press(0.1f, 0.05f);
		Host.Run(2f);
		// The right-hand window is opened through its method, as no button for it sits in the
		// garage row.
		MenuFirepowerController.Instance().LoadPrimaryRight();
		Host.Run(1.5f);
		Assert.Same(Primary(0), Global.inventoryIndex.currentInventorySelected);
		PressItem("Laser");
		Press(0.5f, 0.15f);
		Host.Run(0.5f);
		Assert.Equal("Laser", PlayerPrefs.GetString("GRAGE_USET_PrimaryWeapon"));
		NoScriptErrors();
	}

	[Fact]
	public void BuyingASkinPaintsTheShip() {
		OpenHub();
		Texture chrome = GameMasterObjectLookup.Instance().ShipSkins[1].GetComponent<SkinSet>().skinTexture;
		MenuIntermissionController hub = MenuIntermissionController.Instance();
		Assert.Same(GameMasterObjectLookup.Instance().ShipSkins[0].GetComponent<SkinSet>().skinTexture, hub.shipBaseIntermission.material.GetTexture("_MainTex"));
		Press(0.2f, 0.05f);
		Host.Run(1.5f);
		PressItem("Chrome");
		Press(0.5f, 0.15f);
		Host.Run(1f);
		Assert.Equal("Chrome", PlayerPrefs.GetString("GRAGE_USET_ShipSkin"));
		// 400 − 300 for Chrome leaves 100.
		Assert.Equal(100, state.SavedCredits);
		Assert.True(hub.sprayFX.isPlaying && hub.audioBuyPaintjob.source.isPlaying);
		Assert.Same(chrome, hub.shipBaseIntermission.material.GetTexture("_MainTex"));
		// the garage paints the ship's hull with the saved skin
		Press(0.1f, 0.05f);
		Host.Run(2f);
		Assert.Same(chrome, GameObject.Find("playerHorizon_mesh_base").renderer.materials[1].GetTexture("_MainTex"));
		NoScriptErrors();
	}
}
