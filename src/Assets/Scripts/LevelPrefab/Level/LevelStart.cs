/*
 * Sets up a level when its scene loads. If the _Global object exists, it resets the level's score
 * counters, configures the HUD, instantiates the player ship and starts RequestPlayerActivation;
 * otherwise it loads the init scene instead.
 */
using UnityEngine;

using System.Collections;

public class LevelStart : MonoBehaviour {

	private Vector3 levelStartGoal;

	void Awake () {
		Global.levelPrefs = gameObject;
	}

	public float startOffset;
	public Transform generatePlayer; // Generate the player ship

	public bool activateWeaponsOnStart = true;
	public float delayActivateWeapons = 1.0f;
	public float setVelocity = 60f;

	void OnDrawGizmos() {

		Gizmos.color = new Color(0f,1f,0f,0.5f);

		// Editor guides: green lines at x ±110 and fainter lines every 10 units from -100 to 100,
		// all running 20000 units along z.
		Gizmos.DrawLine(new Vector3(-110f, 0,0), new Vector3(-110f, 0, 20000f));
		Gizmos.DrawLine(new Vector3(110f, 0,0), new Vector3(110f, 0, 20000f));

		Gizmos.color = new Color(1f,1f,1f,0.25f);

		for(int i = -100; i < 110; i+=10) {
			Gizmos.DrawLine(new Vector3(i, 0,0), new Vector3(i, 0, 20000f));
		}
	}

	void Start() {

		if(GameObject.Find("_Global")) {

			// While this unlock key is still 0, the current scene is saved as NEXT_LEVEL.
			if(PlayerPrefs.GetInt("UNLOCKED_LEVEL_02_cityBattle") == 0) {
				PlayerPrefs.SetString("NEXT_LEVEL", Application.loadedLevelName);
				PlayerPrefs.Save ();
			}

			GameAdController.Instance ().PreloadNewAd (GameAdController.AdType.Ingame);

			Global.levelScore = 0;
			Global.levelTotalEnemies = 0;
			Global.levelEnemiesDestroyed = 0;
			Global.levelCredits = 0;
			Global.allowMovement = true;

			if(!Global.levelController.isTrainingLevel && Application.loadedLevelName != "finalle") {
				Global.hudScoreCounter.gameObject.SetActive(true);
			} else {
				Global.hudScoreCounter.gameObject.SetActive(false);
			}

			Transform player = Instantiate(generatePlayer, Vector3.zero, Quaternion.identity) as Transform;

			if(!Global.levelController.isTrainingLevel && !Global.levelController.levelUsesLives) {
				Global.hudCreditsDisplayIngame.RevealVisibility();
			}

			StartCoroutine("RequestPlayerActivation");
		} else {
			Application.LoadLevel("init");
		}
	}

	public IEnumerator RequestPlayerActivation() {

		Global.hudCreditsDisplayIngame.gameObject.SetActive(true);

		// Waits a frame so the ship instantiated in Start has started before Global.playerShip is
		// used.
		yield return null;

		if(Global.playerShip) {
			Global.playerShip.LevelStart(levelStartGoal, true);
		}

		// A non-zero startOffset moves the player zone to that z and reattaches the ship to it.
		if(startOffset != 0) {
			Global.playerZone.position = new Vector3(0f,0f,startOffset);
			Global.playerShip.AttachShipToZone(Vector3.zero);
		}

		yield return new WaitForSeconds(delayActivateWeapons);

		if(Global.playerShip) {
			// After delayActivateWeapons, sets the ship's forward z velocity to setVelocity and
			// keeps its x and y.
			Global.playerShip.velocity = new Vector3(Global.playerShip.velocity.x, Global.playerShip.velocity.y, setVelocity);
		}

		yield return new WaitForSeconds(1f);
	}

}
