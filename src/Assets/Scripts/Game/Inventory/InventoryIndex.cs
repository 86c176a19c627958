using UnityEngine;

public class InventoryIndex : MonoBehaviour {
    //array of groups
    [System.Serializable]
    public class InventoryGroup {
        public string groupName;
        public InventoryController[] inventoryItems;
    }
    public InventoryGroup[] inventoryGroups;
    
    //default skin if the player doesn't have one stored
    public string defaultPlayerSkin;
    //current inventory
    public InventoryController currentInventorySelected;
    //broughtItem in group
    public InventoryController broughtItemInGroup;
	
    //as in the very first time
    void Awake() {
        // Registered in Awake so other scripts can reach it from their own Start.
        Global.inventoryIndex = this;
    }

    //check skin
    void CheckSkin() {
        //determine skin
        if(string.IsNullOrEmpty(PlayerPrefs.GetString("SKIN_MAIN"))) {
            Debug.Log("Setting default skin");
            PlayerPrefs.SetString("SKIN_MAIN", defaultPlayerSkin);
            PlayerPrefs.Save();
        }
    }

    void Start() {
        CheckSkin();

        //set the credits
        SetSavedCredits();

        SetSavedSkill();
    }

    void SetSavedSkill() {
        // A missing key reads as 0.
        Global.skill = PlayerPrefs.GetInt("PLAYER_SKILL");
    }

    void SetSavedCredits() {
        Global.credits = PlayerPrefs.GetInt("PLAYER_CREDITS");
    }

	//loop find all inventory and return by name
	public InventoryController ReturnInventoryByName(string lookupInventoryName) {
		// The first match across all groups wins.
		foreach(InventoryGroup group in inventoryGroups) {
			foreach(InventoryController inv in group.inventoryItems) {
				if(inv.itemName == lookupInventoryName) {
					return inv;
				}
			}
		}
		
		Debug.LogError("Could not find inventory " + lookupInventoryName);
		return null;
	}
    
    //loop find all inventory and return by name within group
	public InventoryController ReturnInventoryByNameInGroup(string lookupInventoryName, string inventoryGroupName) {
		foreach(InventoryGroup group in inventoryGroups) {
            if(group.groupName == inventoryGroupName) {
    			foreach(InventoryController inv in group.inventoryItems) {
    				if(inv.itemName == lookupInventoryName) {
    					return inv;
    				}
    			}
            }
		}
		
		Debug.LogError("Could not find inventory named: (" + lookupInventoryName + ")");
		return null;
	}

    //get all inventory items awaiting unlocapping
    public InventoryController[] GetInventoryAwaitingUnlocking() {
        // Grows by one for each item whose flag is 2. The result is an empty array when none are
        // waiting.
        InventoryController[] ones = new InventoryController[0];
        foreach(InventoryGroup group in inventoryGroups) {
            foreach(InventoryController inv in group.inventoryItems) {
                if(PlayerPrefs.GetInt("UNLOCKED_" + inv.itemName) == 2) {
                    System.Array.Resize<InventoryController>(ref ones, ones.Length + 1);
                    ones[ones.Length - 1] = inv;
                }
            }
        }

        return ones;
    }

    //return inventory in given group

    public InventoryController[] ReturnInventoryInGroup(string group) {
        // Returns the group's own array, so changes to it alter the index. Returns null when no
        // group matches.
        foreach(InventoryGroup g in inventoryGroups) {
            if(g.groupName == group) {
                return g.inventoryItems;
            }
        }

        return null;
    }
} 
