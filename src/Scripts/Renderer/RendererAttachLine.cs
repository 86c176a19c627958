/*
 * Keeps a two-point LineRenderer stretched from this object to target, every frame.
 */
using UnityEngine;

public class RendererAttachLine : MonoBehaviour {

	public LineRenderer lr;
	public Transform target;

	private void OnEnable() {
		lr.SetVertexCount(2);
	}

	private void Update() {
		lr.SetPosition(0, transform.position);
		lr.SetPosition(1, target.position);
	}
}
