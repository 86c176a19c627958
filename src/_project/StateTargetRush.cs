using UnityEngine;

public class StateTargetRush : MonoBehaviour {

	void UseState () {
		
	}
}
