// The start: does what Unity's player would do for one short level. It builds the persistent _Global
// object and the first level from GameScenes, steers the ship with a touch, runs the engine loop until
// the level ends, and prints what came of it, all computed by the game's scripts.
using System.IO;
using UnityEngine;

public static class Program {
	public static int Main() {
		string prefs = Path.Combine(Path.GetTempPath(), "shooter-example-playerprefs.txt");
		File.Delete(prefs);
		Host.log = System.Environment.GetEnvironmentVariable("SHOW_LOG") != null ? System.Console.Out : TextWriter.Null;
		Host.Reset();
		Host.SetPlayerPrefsFile(prefs);

		GameScenes.StandardGlobal();
		Host.Scene(GameScenes.FirstLevel, GameScenes.FirstLevelScene);
		Application.LoadLevel(GameScenes.FirstLevel);
		Host.Run(2f);
		Host.Touch(new Vector2(Screen.width * 0.53f, Screen.height * 0.5f), TouchPhase.Began);
		Host.Run(1f);
		System.Console.WriteLine("Ship steered to x = " + Global.playerShip.transform.position.x.ToString("0.0"));

		bool ended = Host.RunUntil(() => Global.levelController.levelHasEnded, 60f);
		Host.Run(6f);
		LevelController level = Global.levelController;
		System.Console.WriteLine("Level " + level.LevelName + (ended ? " ended" : " did not end") + " after " + Time.time.ToString("0.0") + " s");
		System.Console.WriteLine("Score: " + level.levelScore + " (no-death bonus: " + level.PlayerHasNoDeathBonus + ")");
		System.Console.WriteLine("Credits earned: " + level.levelCredits);
		System.Console.WriteLine("Enemies destroyed: " + level.destroyedEnemies + " of " + level.totalEnemies);
		System.Console.WriteLine("Saved in PlayerPrefs:");
		foreach (string key in new string[] { "SavedCredits", "LevelScores_" + GameScenes.FirstLevel, "CasualLevelsUnlocked_" + GameScenes.SecondLevel })
			System.Console.WriteLine("  GRAGE_USET_" + key + " = " + PlayerPrefs.GetInt("GRAGE_USET_" + key));
		System.Console.WriteLine("  GRAGE_USET_NextLevel = " + PlayerPrefs.GetString("GRAGE_USET_NextLevel"));
		System.Console.WriteLine("Script exceptions: " + Host.exceptions.Count);
		return ended && Host.exceptions.Count == 0 ? 0 : 1;
	}
}
