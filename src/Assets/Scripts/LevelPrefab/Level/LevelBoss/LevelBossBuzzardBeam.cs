/*
 * Each frame draws a two-point line from this object toward the player's glide-space position. The
 * line stops at the first collider on the ignoreCollisions layers, and BeamTrigger is called on
 * the hitPoints entry whose transform was struck.
 */
using UnityEngine;


public class LevelBossBuzzardBeam : MonoBehaviour {

	public LineRenderer lineRenderer;

	public LayerMask ignoreCollisions;
	public Transform target;
	public LevelBossBuzzardBeamHit[] hitPoints;

	RaycastHit hit;
	
	void OnEnable() {
		lineRenderer.SetVertexCount(2);
	}
	
	void Update() {
		if (Physics.Linecast (transform.position, Global.playerGlideSpaceVector, out hit, ignoreCollisions)) {
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, hit.point);

			for(int i = 0; i < hitPoints.Length; i++) {
				if(hit.transform == hitPoints[i].transform) {
					hitPoints[i].BeamTrigger();
					break;
				}
			}

		} else {
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, Global.playerGlideSpaceVector);
		}
	}
}
