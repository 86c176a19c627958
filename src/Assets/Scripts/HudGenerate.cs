/*
 * Builds the HUD in Awake. It registers its camera as Global.hudCamera and instantiates each
 * weapons controller prefab at that prefab's placementOffset. It also places the score counter at
 * the top centre and parents everything to this object.
 */
using UnityEngine;

public class HudGenerate : MonoBehaviour {

	public Transform scoreCounter;
	public Transform[] weaponsControllers;
	
	private Transform newInstance;
	
	private static HudGenerate cont;
	
	public static HudGenerate Instance() {
		if (!cont) {
			cont = FindObjectOfType(typeof (HudGenerate)) as HudGenerate;
			if (!cont)
				Debug.LogError("No script found!");
		}
		return cont; 
	}
	
	void Awake() {
		Global.hudCamera = transform.camera;
		
		Global.weaponsControllers = new HudWeaponsController[weaponsControllers.Length];
		for (int i = 0; i < weaponsControllers.Length; i++) {
			Vector3 placement = weaponsControllers[i].GetComponent<HudWeaponsController>().placementOffset;
			// placementOffset x and y are fractions of the screen and z is the distance from the
			// camera. For example, (0.1, 0.9, 10) on a 1280×720 screen gives pixel (128, 648) at
			// 10 units.
			newInstance = Instantiate(weaponsControllers[i], transform.camera.ScreenToWorldPoint(new Vector3(transform.camera.pixelWidth * placement.x, transform.camera.pixelHeight * placement.y, placement.z)),  transform.rotation) as Transform;
			Global.weaponsControllers[i] = newInstance.GetComponent<HudWeaponsController>();
			newInstance.parent = transform;
		}
		
		newInstance = Instantiate(scoreCounter, transform.camera.ScreenToWorldPoint(new Vector3 (transform.camera.pixelWidth * 0.5f, transform.camera.pixelHeight, 13.25f)), transform.rotation) as Transform;
		newInstance.parent = transform;
	}
	
	public GameObject checkpointDisplay;
}
