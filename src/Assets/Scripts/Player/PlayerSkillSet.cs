/*
 * Stores the chosen skill globally and in player prefs, then maps 0, 1 and 2 to a game type; any
 * other value leaves the game type unchanged.
 */
using UnityEngine;

public class PlayerSkillSet : MonoBehaviour
{

	public int setSkill;
	
	public void Trigger()
	{
		Global.skill = setSkill;
		PlayerPrefs.SetInt("PLAYER_SKILL", setSkill);
		switch(setSkill){
			case 0:
				GameUserState.Instance().SetGameType(GameUserState.GameType.Casual);
				break;
			case 1: 
				GameUserState.Instance().SetGameType(GameUserState.GameType.Arcade);
				break;
			case 2:
				GameUserState.Instance().SetGameType(GameUserState.GameType.HardcoreArcade);
				break;
		}
	}
}
