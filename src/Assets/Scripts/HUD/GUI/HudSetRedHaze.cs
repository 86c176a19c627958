/*
 * Publishes this object's renderer as Global.redHaze when it wakes.
 */
using UnityEngine;

public class HudSetRedHaze : MonoBehaviour {

	void Awake () {
		Global.redHaze = renderer;
	}
}
