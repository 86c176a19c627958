/*
 * Moves the object along a chain of LevelPath nodes. It turns toward the current node and drives
 * forward along its own facing, so it curves into each node.
 */
using UnityEngine;

public class NavigationBasicPath : MonoBehaviour {

	// INSPECTOR VARIABLES
	public Transform currentNode;
	public float trackSpeed = 5.0f;
	public float rotationSpeed = 5.0f;
	
	void FixedUpdate() {
		if (currentNode) {
			
			Quaternion look = Quaternion.LookRotation(currentNode.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, look, rotationSpeed*Time.deltaTime);
			transform.Translate(Vector3.forward*trackSpeed*Time.deltaTime);
			
			// 250 is a squared distance, about 15.8 units; inside it, the node's nextPoint becomes
			// the target.
			if ((transform.position-currentNode.position).sqrMagnitude < 250.0f) {
				currentNode = currentNode.GetComponent<LevelPath>().nextPoint;
			}
		}
	}
}
