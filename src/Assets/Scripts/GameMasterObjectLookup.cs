/*
 * Holds the scene's weapon, skin and level tables, reached through a lazily found cached instance.
 * It returns entries by group name or object name, giving an empty array or null when nothing
 * matches. The Give methods return the configured defaults.
 */
using UnityEngine;

public class GameMasterObjectLookup : MonoBehaviour
{
	//Using a singleton for my GameMaster as we need it for saving and loading - some objects called this script before the start function got called
	static GameMasterObjectLookup cont;
	
    /// <summary>
    /// These weapon lists are searched by ReturnFromGroupName and FindWeaponFromString.
    /// </summary>
    public Transform[] PrimaryWeapons;
	public Transform[] SupportWeapons;
    public Transform[] SecondaryWeapons;
	public Transform[] ShipSkins;
	public Transform PrimaryWeaponDefault;
	public Transform SupportWeaponDefault;
	public Transform SecondaryWeaponDefault;
	public Transform ShipSkinDefault;
	
	/// <summary>
	/// Per-level entries in order; GetLevelCount reports how many there are.
	/// </summary>
	public LevelInfo[] LevelInformation;
	
	public PoolLevelCache.PoolRequest[] effectsPoolRequest;
 
    [System.Serializable]
	public class LevelInfo 
	{
		public string levelName;
		public string levelDataName;
		public Texture levelTexture;
		public Texture levelIntelTexture;
		public string leaderboardId;
		public string achievementId;
		public Transform levelButton;
		public bool useScoreAsTotalScore;
	}
	
	/// <summary>
	/// Searches the scene only while no instance is cached, logging an error and returning null
	/// when none exists.
	/// </summary>
	public static GameMasterObjectLookup Instance () {
		if(!cont) {
			cont = (GameMasterObjectLookup)FindObjectOfType(typeof(GameMasterObjectLookup));
			if (!cont)
				Debug.LogError ("No script found!");
		}
		return cont;
	}
	
    /// <summary>
    /// Group names must match exactly; any other name gives a new empty array rather than null.
    /// </summary>
    public Transform[] ReturnFromGroupName(string GroupName)
	{
		switch(GroupName)
		{
			case "Primary Weapons":
				return PrimaryWeapons;
			case "Support Weapons":
				return SupportWeapons;
			case "Secondary Weapons":
				return SecondaryWeapons;
			case "Skins":
				return ShipSkins;
		}
		
		return new Transform[0];
	}
	
    /// <summary>
    /// Searches primary, then support, then secondary and returns the first exact name match. A
    /// name shared across lists therefore resolves to the earlier list, and null is returned when
    /// nothing matches.
    /// </summary>
    public Transform FindWeaponFromString(string Weapon)
	{
		foreach(Transform t in PrimaryWeapons)
		{
			if(t.name == Weapon)
			{
				return t;
			}
		}
		
		foreach(Transform t in SupportWeapons)
		{
			if(t.name == Weapon)
			{
				return t;
			}
		}
		
		foreach(Transform t in SecondaryWeapons)
		{
			if(t.name == Weapon)
			{
				return t;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same exact-name search over ShipSkins only, returning null on no match.
	/// </summary>
	public Transform FindSkinFromString(string Skin)
	{
		foreach(Transform t in ShipSkins)
		{
			if(t.name == Skin)
			{
				return t;
			}
		}
		
		return null;
	}
	
	public Transform GiveDefaultPrimaryWeapon()
	{
		return PrimaryWeaponDefault;
	}
	
	public Transform GiveDefaultSupportWeapon()
	{
		return SupportWeaponDefault;
	}
	
	public Transform GiveDefaultSecondaryWeapon()
	{
		return SecondaryWeaponDefault;
	}
	
	public Transform GiveDefaultShipSkin()
	{
		return ShipSkinDefault;
	}
	
	/// <summary>
	/// Counts the entries in LevelInformation.
	/// </summary>
	public int GetLevelCount () {
		return LevelInformation.Length;
	}
}
