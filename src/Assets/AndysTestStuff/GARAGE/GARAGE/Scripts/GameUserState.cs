/*
 * Keeps the player's saved progress in public fields: game type, loadout and skin, per-level
 * unlocks, scores and intel, credits, unlocked and pending items, next level and lives. It mirrors
 * each field into Unity PlayerPrefs under a key made of "GRAGE_USET_" plus a SaveKeys name, with a
 * level or item name appended for per-entry values. Start can wipe PlayerPrefs, then calls
 * LoadSettingsFromSave once to rebuild the fields from PlayerPrefs using GameMasterObjectLookup's
 * catalogs and level list, and then applies start-up and debug unlocks. Other scripts reach the
 * component through Instance and change it through the Set, Add and credit methods, most of which
 * write to PlayerPrefs and call Save at once. Items are matched by Transform name, never by
 * reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUserState : MonoBehaviour {

    /// <summary>
    /// Stored as the ints 0 to 3 in declaration order by SetGameType and read back by the switch in
    /// LoadSettingsFromSave, so a new member needs a case added in both places.
    /// </summary>
    public enum GameType {
        NotSet,
        Casual,
        Arcade,
        HardcoreArcade
    }
    /// <summary>
    /// Cached result of the scene search in Instance; it stays empty until the first call.
    /// </summary>
    private static GameUserState cont;
    /// <summary>
    /// Serializable so the key names show in the inspector; renaming a key after data is saved
    /// leaves the old values unread, because every lookup builds its key from the current string.
    /// </summary>
    [System.Serializable]
    public class
        SaveKeys {
        public string KeyGametype = "Gametype"; // 1 for casual, 2 for arcade, 3 for hardcore
        public string KeyWeaponPrimary = "PrimaryWeapon"; // string of that weapon
        public string KeyWeaponSupport = "SupportWeapon"; // string of that weapon
        public string KeyWeaponSecondary = "SecondaryWeapon"; // string of that weapon
        public string KeyShipSkin = "ShipSkin"; // string of that ship
        public string KeyCasualLevelsUnlocked = "CasualLevelsUnlocked";
        public string KeyCurrentScore = "CurrentScore";
        public string KeyLevelScores = "LevelScores"; // if a level under-performs or is not set, this can be 0
        public string KeySavedCredits = "SavedCredits"; // ints
        public string KeyUnlockedPrimaryWeapons = "UnlockedPrimaryWeapons";
        public string KeyUnlockedSupportWeapons = "UnlockedSupportWeapons";
        public string KeyUnlockedSecondaryWeapons = "UnlockedSecondaryWeapons";
        public string KeyUnlockedSkins = "UnlockedSkins";
        public string KeyPendingUnlocks = "PendingUnlocks";
        public string KeyLevelIntelUnlocked = "LevelIntelUnlocked";
        public string KeyNextLevel = "NextLevel";
        public string KeyLivesLeft = "LivesLeft";
    }
    public SaveKeys Keys;
    /// <summary>
    /// Guards LoadSettingsFromSave; a second load would append every saved item to the Unlocked and
    /// Pending lists again, since loading does no duplicate check.
    /// </summary>
    public bool SettingsLoaded = false;
    /// <summary>
    /// PlayerPrefs.DeleteAll removes every key the application stored, not only the ones with the
    /// GRAGE_USET_ prefix.
    /// </summary>
    public bool ClearSettingsOnStart = false;
    public GameType CurrentGametype;
    /// <summary>
    /// Resolved from saved names through GameMasterObjectLookup on load; only the Transform's name
    /// is written back by the setters.
    /// </summary>
    public Transform WeaponPrimary;
    public Transform WeaponSupport;
    public Transform WeaponSecondary;
    public Transform ShipSkin;
    public bool[] CasualLevelsUnlocked; // manually set at start using GameMasterObjLookup
    public int CurrentScore;
    public int[] LevelScores; // manually set at start using GameMasterObjLookup
    public int SavedCredits;
    /// <summary>
    /// These lists are appended to during loading and by the AddUnlocked methods, which skip a name
    /// that is already present.
    /// </summary>
    public List<Transform> UnlockedPrimaryWeapons;
    public List<Transform> UnlockedSupportWeapons;
    public List<Transform> UnlockedSecondaryWeapons;
    public List<Transform> UnlockedSkins;
    /// <summary>
    /// Holds items from all four catalogs in one list, saved under the single KeyPendingUnlocks
    /// prefix.
    /// </summary>
    public List<Transform> PendingUnlocks;
    public bool[] LevelIntelUnlocked; // manually set at start using GameMasterObjLookup
    public string NextLevel;
    public int LivesLeft;
    /// <summary>
    /// Both arrays are passed item by item to AddUnlockGeneric on each Start, so their items are
    /// saved as unlocked again every launch.
    /// </summary>
    public Transform[] UnlockOnStart;
    public Transform[] DebugUnlock;
    /// <summary>
    /// A nonzero value replaces the saved balance through SetSavedCredits on Start; it is not added
    /// to it.
    /// </summary>
    public int DebugCredits = 0;
    /// <summary>
    /// When true, loading leaves the three weapon fields as set in the inspector instead of reading
    /// them from PlayerPrefs.
    /// </summary>
    public bool DebugUseSetWeaponLoadout;
    /// <summary>
    /// Marks every level unlocked in memory only; nothing is written to PlayerPrefs, so the saved
    /// unlock flags stay as they were.
    /// </summary>
    public bool DebugUnlockAllLevels;

    /// <summary>
    /// Searches the scene with FindObjectOfType only when the cache is empty; Unity's overloaded !
    /// also treats a destroyed component as empty, so a new one is found after the old one is
    /// destroyed. If none exists it logs an error and returns null.
    /// </summary>
    public static GameUserState Instance() {
        if (!cont) {
            cont = FindObjectOfType(typeof(GameUserState)) as GameUserState;
            if (!cont) {
                Debug.LogError("No script found!");
            }
        }
        return cont;
    }

    /// <summary>
    /// Order matters: the optional wipe must run before loading so the load sees empty prefs, and
    /// the unlocks must run after loading so AddUnlocked's duplicate check sees the saved lists
    /// instead of adding items that loading would then add again.
    /// </summary>
    void Start () {
        if (ClearSettingsOnStart) {
            Debug.Log("GameUserState: User settings have been trashed per request...");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        this.LoadSettingsFromSave();
        foreach (Transform trans in UnlockOnStart) {
            AddUnlockGeneric(trans);
        }
        foreach (Transform trans in DebugUnlock) {
            AddUnlockGeneric(trans);
        }
        // Runs last so the debug value overwrites the balance just read from PlayerPrefs.
        if (DebugCredits != 0)
            SetSavedCredits (DebugCredits);
    }

    /// <summary>
    /// Reads PlayerPrefs in a fixed sequence; missing int keys read as 0 and missing string keys as
    /// empty, which gives NotSet, zero scores and credits, and locked levels on a fresh install.
    /// Arrays are sized by GetLevelCount and indexed in LevelInformation order.
    /// </summary>
    public void LoadSettingsFromSave() {
        if (SettingsLoaded) return;
        // This should be run ONCE as the game loads. Get this data from the save file into this script.
        Debug.Log ("GameUserState: Loading all saved settings...");

        // 1. Gametype
        int readVal1 = PlayerPrefs.GetInt ("GRAGE_USET_" + Keys.KeyGametype);
        // A stored value outside 0 to 3 matches no case and leaves CurrentGametype at whatever it
        // already held.
        switch (readVal1) {
            case 0:
                CurrentGametype = GameType.NotSet;
                break;
            case 1:
                CurrentGametype = GameType.Casual;
                break;
            case 2:
                CurrentGametype = GameType.Arcade;
                break;
            case 3:
                CurrentGametype = GameType.HardcoreArcade;
                break;
        }

        // 2,3,4. Weapons. THIS IS IMPORTANT. Do not mistake these for GAME OBJECTS, these are transforms.
        if (!DebugUseSetWeaponLoadout) {
            // An empty or unrecognised saved name makes FindWeaponFromString return null, and the
            // category default is used instead; the default is not written back to PlayerPrefs.
            string readVal2 = PlayerPrefs.GetString ("GRAGE_USET_" + Keys.KeyWeaponPrimary);
            WeaponPrimary = GameMasterObjectLookup.Instance ().FindWeaponFromString (readVal2);
            if (WeaponPrimary == null) {
                WeaponPrimary = GameMasterObjectLookup.Instance ().GiveDefaultPrimaryWeapon ();
            }
            string readVal3 = PlayerPrefs.GetString ("GRAGE_USET_" + Keys.KeyWeaponSupport);
            WeaponSupport = GameMasterObjectLookup.Instance ().FindWeaponFromString (readVal3);
            if (WeaponSupport == null) {
                WeaponSupport = GameMasterObjectLookup.Instance ().GiveDefaultSupportWeapon ();
            }
            string readVal4 = PlayerPrefs.GetString ("GRAGE_USET_" + Keys.KeyWeaponSecondary);
            WeaponSecondary = GameMasterObjectLookup.Instance ().FindWeaponFromString (readVal4);
            if (WeaponSecondary == null) {
                WeaponSecondary = GameMasterObjectLookup.Instance ().GiveDefaultSecondaryWeapon ();
            }
		}

        // 5. Ship Skin.
        string readVal5 = PlayerPrefs.GetString ("GRAGE_USET_" + Keys.KeyShipSkin);
        // Same fallback as the weapons: an unmatched saved skin name gives the default skin.
        ShipSkin = GameMasterObjectLookup.Instance().FindSkinFromString(readVal5);
        if (ShipSkin == null) {
            ShipSkin = GameMasterObjectLookup.Instance().GiveDefaultShipSkin();
        }

        // 6. Casual Levels unlocked.
        CasualLevelsUnlocked = new bool[GameMasterObjectLookup.Instance().GetLevelCount()];
        // A level counts as unlocked if its saved flag is exactly 1 or DebugUnlockAllLevels is
        // set; any other stored value leaves it false.
        for (int i=0; i < CasualLevelsUnlocked.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyCasualLevelsUnlocked + "_" + GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName) == 1) {
                CasualLevelsUnlocked[i] = true;
                continue;
            }
            if (DebugUnlockAllLevels) {
                CasualLevelsUnlocked[i] = true;
                continue;
            }
        }
        
        // 7. Current score
        CurrentScore = PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyCurrentScore);
        // 8. Level Scores
        LevelScores = new int[GameMasterObjectLookup.Instance().GetLevelCount()];
        // Index i here matches LevelInformation[i], which is how GetLevelScore and SetLevelScore
        // find a score by level name.
        for (int i=0; i < LevelScores.Length; i++) {
            LevelScores[i] = PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyLevelScores + "_" + GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName);
        }
        // 9. Saved Credits.
        SavedCredits = PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeySavedCredits);
        // 10. Unlockeds.
        for (int i=0; i < GameMasterObjectLookup.Instance().PrimaryWeapons.Length; i++) {
            // Keys look like "GRAGE_USET_UnlockedPrimaryWeapons_" plus the catalog Transform's
            // name, so renaming a catalog object drops its saved unlock.
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyUnlockedPrimaryWeapons + "_" + GameMasterObjectLookup.Instance().PrimaryWeapons[i].name) == 1) {
                UnlockedPrimaryWeapons.Add(GameMasterObjectLookup.Instance().PrimaryWeapons[i]);
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SupportWeapons.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyUnlockedSupportWeapons + "_" + GameMasterObjectLookup.Instance().SupportWeapons[i].name) == 1) {
                UnlockedSupportWeapons.Add(GameMasterObjectLookup.Instance().SupportWeapons[i]);
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SecondaryWeapons.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyUnlockedSecondaryWeapons + "_" + GameMasterObjectLookup.Instance().SecondaryWeapons[i].name) == 1) {
                UnlockedSecondaryWeapons.Add(GameMasterObjectLookup.Instance().SecondaryWeapons[i]);
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().ShipSkins.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyUnlockedSkins + "_" + GameMasterObjectLookup.Instance().ShipSkins[i].name) == 1) {
                UnlockedSkins.Add(GameMasterObjectLookup.Instance().ShipSkins[i]);
            }
        }
        // 11. Pending Unlocks.
        for (int i=0; i < GameMasterObjectLookup.Instance().PrimaryWeapons.Length; i++) {
            // All four categories share the KeyPendingUnlocks prefix, so two catalog items with
            // the same name share one pending flag and are both added here.
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().PrimaryWeapons[i].name) == 1) {
                PendingUnlocks.Add(GameMasterObjectLookup.Instance().PrimaryWeapons[i]);
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SupportWeapons.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().SupportWeapons[i].name) == 1) {
                PendingUnlocks.Add(GameMasterObjectLookup.Instance().SupportWeapons[i]);
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SecondaryWeapons.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().SecondaryWeapons[i].name) == 1) {
                PendingUnlocks.Add(GameMasterObjectLookup.Instance().SecondaryWeapons[i]);
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().ShipSkins.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().ShipSkins[i].name) == 1) {
                PendingUnlocks.Add(GameMasterObjectLookup.Instance().ShipSkins[i]);
            }
        }
        // 12. Level Intel.
        LevelIntelUnlocked = new bool[GameMasterObjectLookup.Instance().GetLevelCount()];
        // Only a stored value of 1 unlocks intel; unlike casual levels, DebugUnlockAllLevels has
        // no effect here.
        for (int i=0; i < LevelIntelUnlocked.Length; i++) {
            if (PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyLevelIntelUnlocked + "_" + GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName) == 1) {
                LevelIntelUnlocked[i] = true;
            }
        }
        // 13. Next Level
        NextLevel = PlayerPrefs.GetString("GRAGE_USET_" + Keys.KeyNextLevel);
        // A fresh save has no next level stored, so the player starts from this fixed level name.
        if (string.IsNullOrEmpty(NextLevel)) {
            NextLevel = "01_earthSkyBattle_batched";
        }
        // 14. Lives left
        LivesLeft = PlayerPrefs.GetInt("GRAGE_USET_" + Keys.KeyLivesLeft);

        // Must come after LevelScores is rebuilt, because it overwrites the holder level's slot
        // with the sum of the others.
        SetTotalScoreHolder();

        // Set only after every step has finished, so a load that throws partway through leaves the
        // flag false.
        this.SettingsLoaded = true;

        Debug.Log("GameUserState: Loading all saved settings... Complete!");
    }

    /// <summary>
    /// Linear search of LevelInformation by levelDataName; an unknown name gives 0, the same value
    /// as a level never scored.
    /// </summary>
    public int GetLevelScore(string LevelName) {
        for (int i=0; i < GameMasterObjectLookup.Instance().LevelInformation.Length; i ++) {
            if (GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName == LevelName) {
                return  LevelScores[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Example: with 100 credits, Amount 30 saves 70 and returns true, while Amount 150 returns
    /// false and leaves the balance and PlayerPrefs unchanged.
    /// </summary>
    public bool SpendCredits(int Amount) {
        if (SavedCredits >= Amount) {
            SetSavedCredits(SavedCredits - Amount);
            return true;
        } else {
            return false; // Error, can't afford.
        }
    }
    public void AddCredits(int Amount) {
        SetSavedCredits(SavedCredits + Amount);
    }
    /// <summary>
    /// Changes only the in-memory balance; nothing reaches PlayerPrefs, so the amount is lost on
    /// the next load unless a later SetSavedCredits call saves the total.
    /// </summary>
    public void AddFakeCredits(int Amount) {
        SavedCredits += Amount;
    }
    /// <summary>
    /// Same check and save as SpendCredits: the balance can reach exactly 0 but is never reduced
    /// below Amount.
    /// </summary>
    public bool SubtractCredits(int Amount) {
        if (SavedCredits >= Amount) {
            SetSavedCredits(SavedCredits - Amount);
            return true;
        } else {
            return false; // Error, can't afford.
        }
    }
    /// <summary>
    /// Compares names against the four unlocked lists; an item that is only pending counts as
    /// locked.
    /// </summary>
    public bool ItemIsUnlocked(Transform Check) {
        for (int i=0; i < UnlockedPrimaryWeapons.Count; i++) {
            if (Check.name == UnlockedPrimaryWeapons[i].name) {
                return true;
            }
        }
        for (int i=0; i < UnlockedSupportWeapons.Count; i++) {
            if (Check.name == UnlockedSupportWeapons[i].name) {
                return true;
            }
        }
        for (int i=0; i < UnlockedSecondaryWeapons.Count; i++) {
            if (Check.name == UnlockedSecondaryWeapons[i].name) {
                return true;
            }
        }
        for (int i=0; i < UnlockedSkins.Count; i++) {
            if (Check.name == UnlockedSkins[i].name) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Saves the level after the given one in LevelInformation order; for example, if the current
    /// level is at index 2 of 5, index 3's name is saved. If the name is not found or is the last
    /// level, NextLevel is left unchanged.
    /// </summary>
    public void SaveNextLevelFromCurrent(string CurrentLevelName) {
        for (int i=0; i < GameMasterObjectLookup.Instance().LevelInformation.Length; i++) { // Find current
            if (GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName == CurrentLevelName) {
                if (i + 1 < GameMasterObjectLookup.Instance().LevelInformation.Length) {
                    SetNextLevel(GameMasterObjectLookup.Instance().LevelInformation[i + 1].levelDataName);
                }
            }
        }
    }

    // Setters requiring a save.
    public void SetGameType(GameType SetTo) {
        // The mapping below must match the switch in LoadSettingsFromSave, so that the saved value
        // reads back as the same game type.
        CurrentGametype = SetTo;
        int output = 0;
        switch (SetTo) {
            case GameType.NotSet:
                output = 0;
                break;
            case GameType.Casual:
                output = 1;
                break;
            case GameType.Arcade:
                output = 2;
                break;
            case GameType.HardcoreArcade:
                output = 3;
                break;
        }
        PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyGametype, output);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Saves the Transform's name, which loading turns back into a catalog object with
    /// FindWeaponFromString; the support, secondary and skin setters below follow the same pattern.
    /// </summary>
    public void SetPrimaryWeapon(Transform Weapon) {
        WeaponPrimary = Weapon;
        PlayerPrefs.SetString("GRAGE_USET_" + Keys.KeyWeaponPrimary, Weapon.name);
        PlayerPrefs.Save();
    }
    public void SetSupportWeapon(Transform Weapon) {
        WeaponSupport = Weapon;
        PlayerPrefs.SetString("GRAGE_USET_" + Keys.KeyWeaponSupport, Weapon.name);
        PlayerPrefs.Save();
    }
    public void SetSecondaryWeapon(Transform Weapon) {
        WeaponSecondary = Weapon;
        PlayerPrefs.SetString("GRAGE_USET_" + Keys.KeyWeaponSecondary, Weapon.name);
        PlayerPrefs.Save();
    }
    public void SetSkin(Transform Skin) {
        ShipSkin = Skin;
        PlayerPrefs.SetString("GRAGE_USET_" + Keys.KeyShipSkin, Skin.name);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// An unknown level name changes nothing; the loop does not stop at the first match, so every
    /// entry with that levelDataName is unlocked and saved.
    /// </summary>
    public void SetLevelUnlocked(string LevelName) {
        for (int i=0; i < GameMasterObjectLookup.Instance().GetLevelCount(); i++) {
            if (GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName == LevelName) {
                CasualLevelsUnlocked[i] = true;
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyCasualLevelsUnlocked + "_" + GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName, 1);
                PlayerPrefs.Save();
            }
        }
    }
    public void SetCurrentScore(int Score) {
        CurrentScore = Score;
        PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyCurrentScore, Score);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Saves the score only for a matching level name, then recalculates the holder slot, so total
    /// score tracking stays current even when the name is unknown.
    /// </summary>
    public void SetLevelScore(int Score, string LevelName) {
        for (int i=0; i < GameMasterObjectLookup.Instance().GetLevelCount(); i++) {
            if (GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName == LevelName) {
                LevelScores[i] = Score;
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyLevelScores + "_" + GameMasterObjectLookup.Instance().LevelInformation[i].levelDataName, Score);
                PlayerPrefs.Save();
            }
        }
        SetTotalScoreHolder();
    }
    /// <summary>
    /// Picks the first level flagged useScoreAsTotalScore and stores the sum of all other levels'
    /// scores there. For example, scores 100, 200, 0, 50 with the holder at index 2 give 350 at
    /// index 2. The sum is kept in memory only; it reads the arrays through Instance() rather than
    /// this.
    /// </summary>
    public void SetTotalScoreHolder() {
        int TotalScoreHolderIndex = -1;
        for (int i=0; i < GameMasterObjectLookup.Instance().GetLevelCount(); i++) {
            if (GameMasterObjectLookup.Instance().LevelInformation[i].useScoreAsTotalScore) {
                TotalScoreHolderIndex = i;
                break;
            }
        }

        int TotalScore = 0;
        for (int i=0; i < GameUserState.Instance().LevelScores.Length; i++) {
            if (i != TotalScoreHolderIndex) {
                TotalScore += GameUserState.Instance().LevelScores[i];
            }
        }
        GameUserState.Instance().LevelScores[TotalScoreHolderIndex] = TotalScore;
    }
    /// <summary>
    /// Every credit change except AddFakeCredits goes through here, so each one is written and
    /// saved immediately.
    /// </summary>
    public void SetSavedCredits(int Credits) {
        SavedCredits = Credits;
        PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeySavedCredits, Credits);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Finds the item's category by the first catalog that holds its name, checked in the order
    /// primary, support, secondary, skins; a name found in no catalog is ignored.
    /// </summary>
    public void AddUnlockGeneric(Transform Item) {
        for (int i=0; i < GameMasterObjectLookup.Instance().PrimaryWeapons.Length; i++) {
            if (Item.name == GameMasterObjectLookup.Instance().PrimaryWeapons[i].name) {
                AddUnlockedPrimaryWeapon (Item);
                return;
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SupportWeapons.Length; i++) {
            if (Item.name == GameMasterObjectLookup.Instance().SupportWeapons[i].name) {
                AddUnlockedSupportWeapon (Item);
                return;
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SecondaryWeapons.Length; i++) {
            if (Item.name == GameMasterObjectLookup.Instance().SecondaryWeapons[i].name) {
                AddUnlockedSecondaryWeapon (Item);
                return;
            }
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().ShipSkins.Length; i++) {
            if (Item.name == GameMasterObjectLookup.Instance().ShipSkins[i].name) {
                AddUnlockedSkin (Item);
                return;
            }
        }
    }
    /// <summary>
    /// The flag is saved only if the name is in the primary catalog, but the list is updated either
    /// way, so an item outside the catalog is unlocked only until the next load. A name already in
    /// the list is not added twice.
    /// </summary>
    public void AddUnlockedPrimaryWeapon(Transform Weapon) {
        for (int i=0; i < GameMasterObjectLookup.Instance().PrimaryWeapons.Length; i++) {
            if (Weapon.name == GameMasterObjectLookup.Instance().PrimaryWeapons[i].name) {
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyUnlockedPrimaryWeapons + "_" + Weapon.name, 1);
                PlayerPrefs.Save();
                break;
            }
        }
        for (int i=0; i < UnlockedPrimaryWeapons.Count; i++) {
            if (UnlockedPrimaryWeapons[i].name == Weapon.name) {
                return;
            }
        }
        UnlockedPrimaryWeapons.Add(Weapon);
    }
    /// <summary>
    /// Same steps as AddUnlockedPrimaryWeapon, using the support catalog and list.
    /// </summary>
    public void AddUnlockedSupportWeapon(Transform Weapon) {
        for (int i=0; i < GameMasterObjectLookup.Instance().SupportWeapons.Length; i++) {
            if (Weapon.name == GameMasterObjectLookup.Instance().SupportWeapons[i].name) {
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyUnlockedSupportWeapons + "_" + Weapon.name, 1);
                PlayerPrefs.Save();
                break;
            }
        }
        for (int i=0; i < UnlockedSupportWeapons.Count; i++) {
            if (UnlockedSupportWeapons[i].name == Weapon.name) {
                return;
            }
        }
        UnlockedSupportWeapons.Add(Weapon);
    }
    /// <summary>
    /// Same steps as AddUnlockedPrimaryWeapon, using the secondary catalog and list.
    /// </summary>
    public void AddUnlockedSecondaryWeapon(Transform Weapon) {
        for (int i=0; i < GameMasterObjectLookup.Instance().SecondaryWeapons.Length; i++) {
            if (Weapon.name == GameMasterObjectLookup.Instance().SecondaryWeapons[i].name) {
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyUnlockedSecondaryWeapons + "_" + Weapon.name, 1);
                PlayerPrefs.Save();
                break;
            }
        }
        for (int i=0; i < UnlockedSecondaryWeapons.Count; i++) {
            if (UnlockedSecondaryWeapons[i].name == Weapon.name) {
                return;
            }
        }
        UnlockedSecondaryWeapons.Add(Weapon);
    }
    /// <summary>
    /// Same steps as AddUnlockedPrimaryWeapon, using the skin catalog and list.
    /// </summary>
    public void AddUnlockedSkin(Transform Skin) {
        for (int i=0; i < GameMasterObjectLookup.Instance().ShipSkins.Length; i++) {
            if (Skin.name == GameMasterObjectLookup.Instance().ShipSkins[i].name) {
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyUnlockedSkins + "_" + Skin.name, 1);
                PlayerPrefs.Save();
                break;
            }
        }
        for (int i=0; i < UnlockedSkins.Count; i++) {
            if (UnlockedSkins[i].name == Skin.name) {
                return;
            }
        }
        UnlockedSkins.Add(Skin);
    }
    /// <summary>
    /// Skips any item already unlocked in one of the four lists; otherwise it saves the pending
    /// flag if any catalog has the name, and adds the item to PendingUnlocks once.
    /// </summary>
    public void AddPendingUnlock(Transform Item) {
        bool ValidItem = false;
        for (int i=0; i < UnlockedPrimaryWeapons.Count; i++) {
            if (UnlockedPrimaryWeapons[i].name == Item.name) {
                return;
            }
        }
        for (int i=0; i < UnlockedSupportWeapons.Count; i++) {
            if (UnlockedSupportWeapons[i].name == Item.name) {
                return;
            }
        }
        for (int i=0; i < UnlockedSecondaryWeapons.Count; i++) {
            if (UnlockedSecondaryWeapons[i].name == Item.name) {
                return;
            }
        }
        for (int i=0; i < UnlockedSkins.Count; i++) {
            if (UnlockedSkins[i].name == Item.name) {
                return;
            }
        }
        // Checks the catalogs in turn and stops at the first match; ValidItem keeps later catalogs
        // from saving the same shared key again.
        for (int i=0; i < GameMasterObjectLookup.Instance().PrimaryWeapons.Length; i++) {
            if (Item.name == GameMasterObjectLookup.Instance().PrimaryWeapons[i].name) {
                PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + Item.name, 1);
                PlayerPrefs.Save();
                ValidItem = true;
                break;
            }
        }
        if (!ValidItem) {
            for (int i=0; i < GameMasterObjectLookup.Instance().SupportWeapons.Length; i++) {
                if (Item.name == GameMasterObjectLookup.Instance().SupportWeapons[i].name) {
                    PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + Item.name, 1);
                    PlayerPrefs.Save();
                    ValidItem = true;
                    break;
                }
            }
        }
        if (!ValidItem) {
            for (int i=0; i < GameMasterObjectLookup.Instance().SecondaryWeapons.Length; i++) {
                if (Item.name == GameMasterObjectLookup.Instance().SecondaryWeapons[i].name) {
                    PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + Item.name, 1);
                    PlayerPrefs.Save();
                    ValidItem = true;
                    break;
                }
            }
        }
        if (!ValidItem) {
            for (int i=0; i < GameMasterObjectLookup.Instance().ShipSkins.Length; i++) {
                if (Item.name == GameMasterObjectLookup.Instance().ShipSkins[i].name) {
                    PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + Item.name, 1);
                    PlayerPrefs.Save();
                    ValidItem = true;
                    break;
                }
            }
        }
        // An item found in no catalog leaves ValidItem false and is neither saved nor listed.
        if (ValidItem) {
            for (int i=0; i < PendingUnlocks.Count; i++) {
                if (PendingUnlocks[i].name == Item.name) {
                    return; // Already exists in array.
                }
            }
            PendingUnlocks.Add(Item);
        }
    }
    /// <summary>
    /// Writes 0 for every catalog item's pending flag instead of deleting the keys, which loading
    /// reads as not pending, and saves once at the end.
    /// </summary>
    public void ClearPendingUnlocks() {
        for (int i=0; i < GameMasterObjectLookup.Instance().PrimaryWeapons.Length; i++) {
            PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().PrimaryWeapons[i].name, 0);
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SupportWeapons.Length; i++) {
            PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().SupportWeapons[i].name, 0);
        }
        for (int i=0; i < GameMasterObjectLookup.Instance().SecondaryWeapons.Length; i++) {
            PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().SecondaryWeapons[i].name, 0);
        }
        for (int i = 0; i < GameMasterObjectLookup.Instance().ShipSkins.Length; i++) {
            PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyPendingUnlocks + "_" + GameMasterObjectLookup.Instance().ShipSkins[i].name, 0);
        }
        PlayerPrefs.Save();
        PendingUnlocks.Clear();
    }
    /// <summary>
    /// Saves first and then updates memory; SaveNextLevelFromCurrent relies on this for level
    /// progression.
    /// </summary>
    public void SetNextLevel(string Level) {
        PlayerPrefs.SetString("GRAGE_USET_" + Keys.KeyNextLevel, Level);
        PlayerPrefs.Save ();
        NextLevel = Level;
    }
    /// <summary>
    /// Overwrites the stored lives count; a missing key reads back as 0 on the next load.
    /// </summary>
    public void SetLivesLeft(int setTo) {
        PlayerPrefs.SetInt("GRAGE_USET_" + Keys.KeyLivesLeft, setTo);
        PlayerPrefs.Save ();
        LivesLeft = setTo;
    }
}
