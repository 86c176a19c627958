/*
 * On Start, replaces the player ship's three weapon slots with the weapons held by GameUserState.
 * For each slot, the current controller is removed, the chosen prefab is instantiated and stored
 * in Global.playerShip.weapons, and Spawn parents it to the ship. The primary and support slots
 * both go through SpawnPrimaryWeapon, so their prefabs need a WeaponController; the secondary
 * prefab needs a WeaponSecondaryController.
 */
using UnityEngine;

public class VehicleSpawnWeapons : MonoBehaviour {
	[System.Serializable] public class DefaultWeapons {
		public InventoryController primaryWeaponLeft;
		[HideInInspector] public InventoryController primaryWeaponRight;
		public InventoryController supportWeapon;
		public InventoryController secondaryWeapon;
	}
	public DefaultWeapons defaultWeapons;

	public bool debugUseDefaultWeapons;
	
	void Start () {
		LoadSavedWeapons();
	}
	
	InventoryController UseSavedOrDefaultWeapon(InventoryController defaultWeapon, string saveEntry, string group) {
		// An empty or missing save entry returns the default; otherwise the saved name is looked
		// up within the given group.
		var savedWeaponName = PlayerPrefs.GetString(saveEntry);
		if (string.IsNullOrEmpty(savedWeaponName)) {
			return defaultWeapon;
		} else {
			return Global.inventoryIndex.ReturnInventoryByNameInGroup(savedWeaponName, group);
		}
	}

	public void LoadSavedWeapons() {
		SpawnPrimaryWeaponLeft(GameUserState.Instance().WeaponPrimary.GetComponent<InventoryController>());
		SpawnSupportWeapon(GameUserState.Instance().WeaponSupport.GetComponent<InventoryController>());
		SpawnSecondaryWeapon(GameUserState.Instance().WeaponSecondary.GetComponent<InventoryController>());
	}
	
	WeaponController SpawnPrimaryWeapon(Transform weaponToSpawn) {
		// Instantiate returns a copy typed as Object, and the cast works because a Transform was
		// passed in.
		var weapon = Instantiate(weaponToSpawn) as Transform;
		var weaponController = weapon.GetComponent<WeaponController>();
		return weaponController;
	}
	
	WeaponSecondaryController SpawnSecondaryWeapon(Transform weaponToSpawn) {
		var weapon = Instantiate(weaponToSpawn) as Transform;
		var weaponController = weapon.GetComponent<WeaponSecondaryController>();
		return weaponController;
	}
	
	public void SpawnPrimaryWeaponLeft(InventoryController weaponToSpawn) {
		if (Global.playerShip.weapons.primaryWeapon)
			Global.playerShip.weapons.primaryWeapon.Remove();
		
		var weapon = SpawnPrimaryWeapon(weaponToSpawn.transform);
		
		// The new controller is stored before Spawn runs, so the ship holds it at once.
		Global.playerShip.weapons.primaryWeapon = weapon;
		
		weapon.Spawn();
	}
	
	public void SpawnSupportWeapon(InventoryController weaponToSpawn) {
		if (Global.playerShip.weapons.supportWeapon)
			Global.playerShip.weapons.supportWeapon.Remove();
		
		var weapon = SpawnPrimaryWeapon(weaponToSpawn.transform);
		
		Global.playerShip.weapons.supportWeapon = weapon;
		
		weapon.Spawn();
	}
	
	public void SpawnSecondaryWeapon(InventoryController weaponToSpawn) {
		if (Global.playerShip.weapons.secondaryWeapon)
			Global.playerShip.weapons.secondaryWeapon.Remove();
		
		var weapon = SpawnSecondaryWeapon(weaponToSpawn.transform);
		
		Global.playerShip.weapons.secondaryWeapon = weapon;
		
		weapon.Spawn();
	}
}
