using UnityEngine;

public class GlobalReturnToInit : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		// Drops the _Global object before the init scene loads.
		Destroy(GameObject.Find("_Global"));
		Application.LoadLevel("init");
	}
}
