/*
 * Holds one level's run state (lives, score, credits, enemy counts) and a table of named counters
 * called specials, and publishes itself as Global.levelController in Awake so other level scripts
 * can reach it. Scripts such as LevelModifySpecial change a special by name through AddToValue,
 * SubtractFromValue or SetValue. Each of these re-tests the special and, the first time it equals
 * its trigger value, starts a named coroutine on each listed target. RequestLevelEnd, started from
 * LevelEnd, writes unlocks, best score and credits to GameUserState, then shuts down the in-level
 * HUD, weapons and music.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
	/// <summary>
	/// Looked up by specialName with a linear scan, so when names are duplicated only the first
	/// match is ever changed.
	/// </summary>
	public LevelSpecial[] levelSpecials;
	public bool isTrainingLevel;
	public bool levelHasEnded = false;
	public bool levelLimitOverride = false;
	public bool levelUsesLives = false;
	
	// Level Unlocks
	public Transform[] UnlockOnCompletion;
	public string LevelName;
	public string UnlockLevel;
	
	// Score
	public int levelLives = 5;
	public int levelScore = 0;
	public int levelCredits = 0;
	public int totalEnemies = 0;
	/// <summary>
	/// Stays true unless overwritten through TransferPlayerStatus; when it is true at level end,
	/// 1000 is added to the saved score.
	/// </summary>
	public bool PlayerHasNoDeathBonus = true;
	public int destroyedEnemies = 0;

	// Setup the special object
	[System.Serializable]
    public class LevelSpecial
    {
      public string specialName;
      public int specialValue;
      public int specialTriggerValue;
      public MonoBehaviour[] specialTriggerOnTarget;
      /// <summary>
      /// Once set, TestResult never fires this special again, even if its value later returns to
      /// the trigger value.
      /// </summary>
      public bool specialTriggered = false;
      public string specialTriggerOnTargetMethod = "Trigger";
    }

	void Awake()
	{
		// Set global level controller
		Global.levelController = this;
	}

	void Start()
	{
		if (levelUsesLives)
		{
			// A stored count of 0 is treated as no lives carried over, so the level's own count is
			// written first; otherwise the carried count replaces levelLives.
			if (GameUserState.Instance().LivesLeft == 0) GameUserState.Instance().SetLivesLeft(levelLives);
			// pull current lives from the game user state
			levelLives = GameUserState.Instance().LivesLeft;
		}
	}
	
	public int SubtractLife()
	{
		if (!levelUsesLives)
		{
			// -1 tells the caller that lives are not in use for this level.
			return -1;
		}
		
		levelLives--;
		
		// Returns the lives left after the loss and shows them on the HUD. For example, 3 lives
		// become 2 and show "2 LIVES LEFT!", while 2 become 1 and use the singular text.
		if (levelLives > 1)
		{
			GameUserState.Instance().SetLivesLeft(levelLives);
			Global.hudDeniedText.GetComponent<HudSetDeniedMessage>().SetDisplayText( levelLives.ToString() + " LIVES LEFT!" );
			return levelLives;
		}
		else if (levelLives == 1)
		{
			GameUserState.Instance().SetLivesLeft(levelLives);
			Global.hudDeniedText.GetComponent<HudSetDeniedMessage>().SetDisplayText( levelLives.ToString() + " LIFE LEFT!" );
			return 1;
		}
		else
		{
			// Zero or below is stored as exactly 0, which also makes the next Start reset the
			// count to levelLives.
			GameUserState.Instance().SetLivesLeft(0);
			Global.hudDeniedText.GetComponent<HudSetDeniedMessage>().SetDisplayText("BAD LUCK...");
			return 0;
		}
	}
	
	/// <summary>
	/// Returns the index of the first special whose name matches exactly, or 999 when none does;
	/// the value methods test for that sentinel.
	/// </summary>
	int FindSpecialByName(string input)
	{
		for (int i = 0; i < levelSpecials.Length; i++)
		{
			if (levelSpecials[i].specialName == input)
			{
				return i;
			}
		}
		
		// Not found
		return 999;
	}

	// Special Modifiers
	public void AddToValue(string valueName, int amount)
	{
		int specialID = FindSpecialByName(valueName);
		
		if (specialID != 999)
		{
			levelSpecials[specialID].specialValue += amount;
			// Each change re-tests the trigger, so what counts is the value reached after the
			// change.
			TestResult(levelSpecials[specialID]);
		}
		else
		{
			Debug.LogError("ERROR: Could not change special " + valueName);
		}
	}
	
	public void SubtractFromValue(string valueName, int amount)
	{
		int specialID = FindSpecialByName(valueName);
		
		if (specialID != 999)
		{
			levelSpecials[specialID].specialValue -= amount;
			TestResult(levelSpecials[specialID]);
		}
		else
		{
			Debug.LogError("ERROR: Could not change special " + valueName);
		}
	}
	
	public void SetValue(string valueName, int amount)
	{
		int specialID = FindSpecialByName(valueName);
		
		if (specialID != 999)
		{
			levelSpecials[specialID].specialValue = amount;
			TestResult(levelSpecials[specialID]);
		}
		else
		{
			Debug.LogError("ERROR: Could not change special " + valueName);
		}
	}

	/// <summary>
	/// Returns the current value, or logs an error and returns 999 when the name is missing.
	/// </summary>
	public int GetValue(string valueName, int amount)
	{
		int specialID = FindSpecialByName(valueName);
		
		if (specialID != 999)
		{
			return levelSpecials[specialID].specialValue;
		}
		else
		{
			Debug.LogError("ERROR: Could not get special " + valueName);
		}
		
		// Not found
		return 999;
	}
	
	/// <summary>
	/// Fires only on exact equality and only once. With a trigger value of 5, going from 4 to 5
	/// starts the method named by specialTriggerOnTargetMethod as a coroutine on every target, but
	/// a jump from 4 to 6 does not.
	/// </summary>
	public void TestResult(LevelSpecial s)
	{
		if (!s.specialTriggered)
		{
			if (s.specialValue == s.specialTriggerValue)
			{
				s.specialTriggered = true;
				foreach (MonoBehaviour mObj in s.specialTriggerOnTarget)
				{
					mObj.StartCoroutine(s.specialTriggerOnTargetMethod);
				}
			}
		}
	}
	
	// Score adder
	public void AddScore(int scoreAmount)
	{
		levelScore += scoreAmount;
	}
	
	/// <summary>
	/// Overwrites the score, credits and enemy counts with the given values rather than adding to
	/// them.
	/// </summary>
	public void TransferPlayerStatus(bool DeathBonus, int tLevelScore, int tLevelCredits, int tTotalEnemies, int tDestroyedEnemies)
	{
		PlayerHasNoDeathBonus = DeathBonus;
		levelScore = tLevelScore;
		levelCredits = tLevelCredits;
		totalEnemies = tTotalEnemies;
		destroyedEnemies = tDestroyedEnemies;
	}

	public void RequestLevelEnd()
	{
		levelHasEnded = true;

		// Test to unlock anything
		foreach (Transform unlock in UnlockOnCompletion)
		{
			// Every listed transform is queued as a pending unlock in GameUserState; UnlockLevel
			// is unlocked only when it is non-empty.
			GameUserState.Instance().AddPendingUnlock( unlock );
		}
		if (!string.IsNullOrEmpty( UnlockLevel ))
		{
			GameUserState.Instance().SetLevelUnlocked( UnlockLevel );
		}
		
		GameUserState.Instance().SaveNextLevelFromCurrent( LevelName );
		
		// Save current score in event that its the highest
		int finalScore = levelScore;
		// Example: a levelScore of 2500 with the no-death bonus gives 3500, which is saved only if
		// it beats the stored score for LevelName.
		if (PlayerHasNoDeathBonus)
		{
			finalScore += 1000;
		}
		if (finalScore > GameUserState.Instance().GetLevelScore( LevelName ))
		{
			GameUserState.Instance().SetLevelScore(finalScore, LevelName);
		}
		
		// Credits are added to the stored total whether or not the score was a new best.
		GameUserState.Instance().AddCredits(levelCredits);
		
		// After saving, this hides the in-level score and credits HUD, reveals the credits
		// display, switches weapons off, starts the garage coroutine on the zone controller and
		// deactivates shields with a delay of 3.
		Global.hudScoreCounter.gameObject.SetActive(false);
		
		Global.hudCreditsDisplay.RevealVisibility();		
		Global.hudCreditsDisplayIngame.gameObject.SetActive(false);
		
		Global.currentWeaponsController.Deactivate();
		
		Global.playerZoneController.StartCoroutine("ActivateGarage");
		Global.playerShip.DeactivateShieldsLatent(3);
		
		// Music may be absent, so the fade is started only when a current music object exists.
		if (Global.currentMusic)
		{
			Global.currentMusic.StartCoroutine("FadeVolumeDown", 3.0f);
		}
	}
}
