/*
 * Keeps reveal active only while the player zone's z lies strictly between revealZSize.x and
 * revealZSize.y. revealed starts true, so an object outside that window is switched off on the
 * first Update.
 */
using UnityEngine;

public class LevelTileReveal : MonoBehaviour {

	public GameObject reveal;

	public Vector2 revealZSize;

	private bool revealed = true;

	public bool debug;

	void Update () {
		if(debug && Application.isEditor) {
			Debug.Log (Global.playerZone.position.z);
		}
	
		if(Global.playerZone.position.z > revealZSize.x) {
			if(Global.playerZone.position.z < revealZSize.y) {
				if(!revealed) {
					reveal.SetActive(true);
					revealed = true;
				}
			} else {
				if(revealed) {
					reveal.SetActive(false);
					revealed = false;
				}
			}
		} else {
			if(revealed) {
				reveal.SetActive(false);
				revealed = false;
			}
		}
	}

}
