using UnityEngine;

public class GlobalReturnToInit : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	
	}
}
