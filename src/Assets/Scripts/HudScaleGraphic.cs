/*
 * Stretches the GUITexture's pixel inset to cover the whole screen at start.
 */
using UnityEngine;

public class HudScaleGraphic : MonoBehaviour {

	public GUITexture graphic;
	
	void Start() {
		graphic.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}
}
