/*
 * ApproachTarget behaviour: picks a spot near the target that has a clear line of sight and makes
 * it the agent's navGoal. It calls TargetLost when the target is gone or no sampled spot can see
 * it.
 */
using UnityEngine;

public class StateTargetApproach : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavigationAgentController controller;
	
	// INSPECTOR VARIABLES
	public float maxApproachDistance = 50.0f;
	
	void Awake() {
		controller = GetComponent<NavigationAgentController>();
	}
	
	void UseState () {
						
		if (!controller.targetAgent) {
			controller.TargetLost();
			return;
		}
						
		Vector3[] searchPoints = new Vector3[5];
		Vector3[] visiblePoints = new Vector3[0];
		for (int a=0; a<searchPoints.Length; a++) {
			// Each candidate lies in a square of side maxApproachDistance around the target,
			// shifted a fifth of the way toward this agent; at 100 units away the shift is 20
			// units.
			searchPoints[a] = controller.targetAgent.transform.position + new Vector3(Random.Range(-maxApproachDistance/2.0f, maxApproachDistance/2.0f),0,Random.Range(-maxApproachDistance/2.0f, maxApproachDistance/2.0f)) + (transform.position-controller.targetAgent.transform.position)*0.2f;
			RaycastHit hit;
			// A candidate counts as visible when the cast from 3 units above it to 3 units above
			// the target hits the target first.
			if (Physics.Linecast(searchPoints[a]+new Vector3(0,3.0f,0), controller.targetAgent.transform.position+new Vector3(0,3.0f,0), out hit)) {
				if (hit.collider.gameObject==controller.targetAgent.gameObject) {
					System.Array.Resize(ref visiblePoints, visiblePoints.Length+1);
					visiblePoints[visiblePoints.Length-1] = searchPoints[a];
				}
			}
		}
		
		if (visiblePoints.Length==0 || !controller.targetAgent) {
			controller.TargetLost();
		}
		else {
			
			int closestPoint = 0;
			// Squared limits: the chosen point must be under about 94.9 units from this agent and
			// over about 15.8 units from the target; if none qualifies, index 0 is kept.
			float closestPointDistance = 9000;
			for (int a=0; a<visiblePoints.Length; a++) {
				float pointDistance = (transform.position-visiblePoints[a]).sqrMagnitude;
				if (pointDistance<closestPointDistance) {
					if ((controller.targetAgent.transform.position-visiblePoints[a]).sqrMagnitude>250.0f) {
						closestPoint = a;
						closestPointDistance = pointDistance;
					}
				}
			}
			
			Debug.DrawLine(transform.position, visiblePoints[closestPoint], Color.green, 1.0f);
			controller.navGoal = visiblePoints[closestPoint];
			
		}
	}
}
