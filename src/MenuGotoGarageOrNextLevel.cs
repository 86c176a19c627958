/*
 * Closes the butler doors, then quietly loads the intermission scene, the intermission tutorial,
 * or the user's next level, with the same argument of 2 in each case.
 */
using UnityEngine;

public class MenuGotoGarageOrNextLevel : MonoBehaviour 
{
    public bool gotoGarage;

	public void Trigger () 
	{
        Global.hudBlastDoors.CloseButler(0);
        if (gotoGarage)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no stored flag is
            // sent to the tutorial scene.
            if (PlayerPrefs.GetInt("INTERMISSION_TUTORIAL_COMPLETE") == 1)
	        {
                Global.hudBlastDoors.ChangeLevelQuiet("intermission", 2);
	        }
            else
            {
                Global.hudBlastDoors.ChangeLevelQuiet("buyzoneTutorial", 2);
            }
        }
        else
        {
            Global.hudBlastDoors.ChangeLevelQuiet(GameUserState.Instance().NextLevel, 2);
        }
	}

}
