using UnityEngine;

/// <summary>
/// Inspector data for one mission; unset fields keep these defaults.
/// </summary>
public class InventoryMissionDetails : MonoBehaviour {

	//training level or not
	public int episodeId = 1;
	//mission number
	public string missionNumber = "0-0";
	//mission name
	public string missionName = "UNNAMED";
	//obejctive
	public string missionObjective = "No objectives given...";
	//name of level to load
	public string missionLoadLevel = string.Empty;
	//leaderboard id
	public string leaderboardId = "noid";
	//mission card
	public Texture missionCard;
}
