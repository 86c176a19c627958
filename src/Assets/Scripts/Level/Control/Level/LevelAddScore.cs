/*
 * One frame after being enabled or triggered, adds an amount as score or level credits, or records
 * intel collection. It acts only when the current weapons controller is active or the credits flag
 * is set, and only while the object is still active. saveIntelCollection takes precedence over
 * both score and credits.
 */
using UnityEngine;
using System.Collections;

public class LevelAddScore : MonoBehaviour {
	//amount to add
	public int amount;
    //credits or not
    public bool credits;
    
	//save intel collection
	public bool saveIntelCollection;
	
	//trigger only
	public bool triggerOnly;

    /// <summary>
    /// Unless triggerOnly is set, enabling the object runs AddScore; otherwise only Trigger does.
    /// </summary>
    void OnEnable() {
		if(!triggerOnly) {
			StartCoroutine("AddScore");
		}
    }

	public IEnumerator AddScore() {
		yield return null;
		if((Global.currentWeaponsController && Global.currentWeaponsController.WeaponsControllerActive) || credits) {
			//make sure it's active
	        if(gameObject.activeSelf) {
	            if(saveIntelCollection) {
	                // Stores 1 under a key built from the loaded scene's name; the amount is not
	                // used on this path.
	                PlayerPrefs.SetInt("INTEL_COLLECTED_" + Application.loadedLevelName,1);
	                PlayerPrefs.Save();
				} else if (!credits) {
                	//regular score
					HudScoreCounter hsc = Global.hudScoreCounter;
	                if(hsc && Global.levelController) {
	                    Global.levelController.AddScore(amount);
	                    hsc.UpdateScore();
	                }
                } else {
                    //add the credits to the level controller
                    Global.levelController.levelCredits += amount;
                    if(Global.hudCreditsDisplayIngame) {
                        Global.hudCreditsDisplayIngame.PopAudio();
                    }
                }
	        }
		}
		
	}
	
	public void Trigger() {
		StartCoroutine("AddScore");
	}
}
