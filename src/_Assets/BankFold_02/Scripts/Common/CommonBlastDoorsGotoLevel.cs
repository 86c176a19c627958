/*
 * Sets the garage transition flag, then asks the HUD blast doors held in Global to switch to a
 * level, optionally the one stored under NEXT_LEVEL in PlayerPrefs.
 */
using UnityEngine;

public class CommonBlastDoorsGotoLevel : MonoBehaviour {
	
	public string levelName;
	public int texId;
	public bool setGarageFlag;
	public bool withButlerDoors;
	
	public bool loadNextLevel;
	
	public float delayBeforeClose = 0.75f;
	public float delayBeforeOpen = 0.75f;
	
	public void Trigger() {
		
		if (loadNextLevel)
		{
			levelName = PlayerPrefs.GetString("NEXT_LEVEL");
			// An empty name is only logged; the switch request still goes ahead with it.
			if (string.IsNullOrEmpty(levelName))
				Debug.LogError("Name was drawn empty! "+PlayerPrefs.GetString("NEXT_LEVEL"));
		}
		
		Global.transitionGotoGarage = setGarageFlag;
		
		if (!withButlerDoors) 
			Global.hudBlastDoors.RequestSwitchLevel(levelName, texId, delayBeforeClose, delayBeforeOpen);
		else 
			Global.hudBlastDoors.RequestSwitchLevelButler(levelName, texId, delayBeforeClose, delayBeforeOpen);
	}
	
}
