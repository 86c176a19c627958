using UnityEngine;

public class HudSetDeniedMessage : MonoBehaviour {

	private string startText;

	void Awake () {
		Global.hudDeniedText = gameObject;
		startText = GetComponent<TextMesh>().text;
		gameObject.SetActive(false);
	}

	void Update () {
		// the ship is alive again: hide, with the text it started with
		if (Global.playerIsAlive) {
			SetDisplayText(startText);
			gameObject.SetActive(false);
		}
	}

	public void SetDisplayText (string text) {
		GetComponent<TextMesh>().text = text;
	}
}
