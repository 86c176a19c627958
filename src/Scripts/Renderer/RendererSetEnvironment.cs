/*
 * Copies light direction, tint and reflection map from Global.levelSun into the shared material at
 * materialId, once. Setup runs in Awake and again in Start, so a sun missing at Awake is picked up
 * later; isSet blocks a second write.
 */
using UnityEngine;

public class RendererSetEnvironment : MonoBehaviour {

	public int materialId;
	private bool isSet = false;

	private void Awake() {
		Setup();
	}
	
	private void Start() {
		Setup();
	}

	private void Setup() {
		if(isSet == false && Global.levelSun) {
			isSet = true;
			transform.renderer.sharedMaterials[materialId].SetVector("_LightDir", Global.levelSun.lightAngle);
			transform.renderer.sharedMaterials[materialId].SetColor("_LightTint", Global.levelSun.lightTint);
			transform.renderer.sharedMaterials[materialId].SetTexture("_Refl", Global.levelSun.reflectionMap);
		}
	
	}

}
