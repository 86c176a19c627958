// Shared frame of every test: a fresh run of the player with its own PlayerPrefs file, the game's
// _Global object built as the boot scene holds it, and a check that no script threw.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Host and Global are static, so tests run one at a time.
/// </summary>
public abstract class GameTest : System.IDisposable {
	/// <summary>
	/// Each test gets its own save file.
	/// </summary>
	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest() {
		// Discards the host's log output.
		Host.log = TextWriter.Null;
		Host.Reset();
		Host.SetPlayerPrefsFile(prefsFile);
	}

	public virtual void Dispose() { File.Delete(prefsFile); }

	// a second start of the game on the same save: the world is rebuilt and PlayerPrefs read from the file
	protected void Restart() {
		// Same file again, so the saved values carry over into the new start.
		Host.Reset();
		Host.SetPlayerPrefsFile(prefsFile);
	}

	protected static void NoScriptErrors() { Assert.Empty(Host.exceptions); }
}
