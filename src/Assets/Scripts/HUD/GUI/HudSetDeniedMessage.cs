using UnityEngine;

public class HudSetDeniedMessage : MonoBehaviour {

	void Awake () {
		Global.hudDeniedText = gameObject;
		gameObject.SetActive(false);
	}

	public void SetDisplayText (string text) {
		GetComponent<TextMesh>().text = text;
	}
}
