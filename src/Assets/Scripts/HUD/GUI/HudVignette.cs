/*
 * Registers this component as Global.hudVignette on Awake so others can reach it.
 */
using UnityEngine;

public class HudVignette : MonoBehaviour {

	void Awake () {
		Global.hudVignette=this;
	}
}
