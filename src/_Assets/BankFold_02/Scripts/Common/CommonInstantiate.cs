/*
 * Trigger clones instanceObject at the world origin with no rotation.
 */
using UnityEngine;

public class CommonInstantiate : MonoBehaviour {
	
	public Transform instanceObject;

	public void Trigger() {
		Transform instance = Instantiate(instanceObject, Vector3.zero, Quaternion.identity) as Transform;
	}
	
}
