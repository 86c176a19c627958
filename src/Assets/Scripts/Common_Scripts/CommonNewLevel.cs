using UnityEngine;
using System.Collections;

public class CommonNewLevel : MonoBehaviour 
{
	public string levelName;
	public bool useTriggerBeforehand;
	public MonoBehaviour[] triggerBeforehand;
	public float preDelay;
	public float postDelay;
	public bool onStart = true;
	public bool startInGameLevel;
	public bool setGamemodeToCasual;
	public bool skipBlastDoors;
	
	private void Start()
	{
		// This skips the level select screen when playing with buyzones, by setting gametype to casual
		if(setGamemodeToCasual)
			GameUserState.Instance().SetGameType(GameUserState.GameType.Casual);
					
		if(onStart)
		{
			StartCoroutine(Trigger());	
		}
	}
	
	/// <summary>
	/// The one-frame wait comes before any level switch.
	/// </summary>
	public IEnumerator Trigger()
	{
		// A wait to make sure the script is definitely active.
		yield return null;
		
		// skipBlastDoors loads levelName at once. It ignores triggerBeforehand, the delays and the
		// redirect below.
		if (skipBlastDoors)
		{
			Application.LoadLevel(levelName);
		}
		else
		{
			if(useTriggerBeforehand)
			{
				foreach(MonoBehaviour s in triggerBeforehand)
				{
					// Each listed script needs a coroutine named Trigger, because it is started by
					// name.
					s.StartCoroutine("Trigger");
				}
			}
			
			if(!startInGameLevel)
			{
				Global.hudBlastDoors.RequestSwitchLevel(levelName, 0, preDelay, postDelay);
			}
			else
			{
				// In casual mode with CasualLevelsUnlocked[1] set, levelName is replaced by
				// intermission or the buyzone tutorial.
				if(GameUserState.Instance().CasualLevelsUnlocked[1] && GameUserState.Instance().CurrentGametype == GameUserState.GameType.Casual)
				{
					if (PlayerPrefs.GetInt("INTERMISSION_TUTORIAL_COMPLETE") == 1)//if the tutorial is finished already, go to intermission
					{
						Global.hudBlastDoors.RequestSwitchLevel("intermission", 0, preDelay, postDelay);	
					}
					else//otherwise go to the buyzone tutorial
					{
						Global.hudBlastDoors.RequestSwitchLevel("buyzoneTutorial", 0, preDelay, postDelay);							
					}
				}
				else
				{
					Global.hudBlastDoors.RequestSwitchLevel(levelName, 0, preDelay, postDelay);	
				}
			}
		}
	}
}
