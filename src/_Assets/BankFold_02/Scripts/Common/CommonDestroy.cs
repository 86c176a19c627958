/*
 * Trigger moves this object far below the scene to y -10000; PureDestroy destroys it.
 */
using UnityEngine;

public class CommonDestroy : MonoBehaviour {
	
	public void Trigger(GameObject sender) {
		
		transform.position = new Vector3(0f, -10000f, 0f);
		
	}
	
	public void PureDestroy() {

		Destroy(gameObject);
		
	}
	
}
