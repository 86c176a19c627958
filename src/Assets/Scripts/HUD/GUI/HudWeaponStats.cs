/*
 * Shows the icon, name, description, damage bar and fire-rate bar of the inventory item selected
 * in Global.inventoryIndex. FixedUpdate notices a new non-null selection, UpdateDetails works out
 * the bar targets once, and ScaleBars eases the bars toward them each step.
 */
using UnityEngine;

public class HudWeaponStats : MonoBehaviour {

	public Renderer displayIcon;
	public TextMesh displayName;
	public TextMesh displayDescription;
	public Transform displayDamageBar;
	public Transform displayFirerateBar;

	public Texture defaultTexture;
	
	/// <summary>
	/// The last item drawn; only a change away from it triggers UpdateDetails.
	/// </summary>
	InventoryController prevInventory;

	float damageBarScale;
	float firerateBarScale;

	/// <summary>
	/// Empties the global selection and resets the display to the default texture and dashes;
	/// prevInventory is left unchanged.
	/// </summary>
	void Clear () {
		Global.inventoryIndex.currentInventorySelected=null;
		displayIcon.material.SetTexture("_MainTex",defaultTexture);
		displayName.text="--";
		displayDescription.text="--";
	}

	void FixedUpdate () {
		if(Global.inventoryIndex.currentInventorySelected!=prevInventory && Global.inventoryIndex.currentInventorySelected!=null) {
			prevInventory=Global.inventoryIndex.currentInventorySelected;
			UpdateDetails(prevInventory);
		}
		if(displayDamageBar!=null && displayFirerateBar!=null) ScaleBars();
	}

	void ScaleBars() {
		// A Lerp factor of 5·deltaTime closes about a tenth of the gap per 0.02 second step, so
		// the bars glide rather than jump.
		displayDamageBar.localScale=new Vector3(1f,Mathf.Lerp(displayDamageBar.localScale.y,damageBarScale,5f*Time.deltaTime),1f);
		displayFirerateBar.localScale=new Vector3(1f,Mathf.Lerp(displayFirerateBar.localScale.y,firerateBarScale,5f*Time.deltaTime),1f);
	}

	void UpdateDetails(InventoryController inv) {
		displayIcon.material.SetTexture("_MainTex",inv.icon);
		displayName.text=inv.itemName;
		displayDescription.text=inv.itemDescription;
		if(displayDamageBar!=null && displayFirerateBar!=null) {
			damageBarScale=0;
			// A WeaponController must be on the item whenever both bars are assigned, since it is
			// read without a check.
			WeaponController weaponCont = inv.GetComponent<WeaponController>();
			//Comes from WeaponController
			float forceDamage = weaponCont.forceRatingDamage;
			float forceFire = weaponCont.forceRatingFirerate;
			bool damageSet;
			// A nonzero forced rating wins; zero means not forced, which leaves that bar to the
			// fire component below.
			if(forceDamage!=0) {
				damageSet = true;
				damageBarScale = forceDamage;
			} else {
				damageSet = false;
			}
			bool firerateSet;
			if(forceFire!=0) {
				firerateSet=true;
				firerateBarScale = forceFire;
			} else {
				firerateSet=false;
			}
			//Check for Components that return ratings
			WeaponFireProjectile projectileCont = inv.GetComponent<WeaponFireProjectile>();
			WeaponFireRaytrace raytraceCont = inv.GetComponent<WeaponFireRaytrace>();
			if(!projectileCont && !raytraceCont) {//If none of the Controllers exist, make effects zero
				if(!firerateSet) firerateBarScale=0f;
				if(!damageSet) damageBarScale=0f;
				} else {
				// A projectile component is preferred over a raytrace one when an item has both.
				if(projectileCont) {
					if(!firerateSet) firerateBarScale = projectileCont.ReturnFirerateRating();
					if(!damageSet) damageBarScale = projectileCont.ReturnDamageRating();
					} else if(raytraceCont) {
					if(!firerateSet) firerateBarScale = raytraceCont.ReturnFirerateRating();
					if(!damageSet) damageBarScale = raytraceCont.ReturnDamageRating();
				}
			}
		}
	}
}
