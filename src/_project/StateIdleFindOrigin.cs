using UnityEngine;

public class StateIdleFindOrigin : MonoBehaviour {
							
	void UseState () {

	}
}
