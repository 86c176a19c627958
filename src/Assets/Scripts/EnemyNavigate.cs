/*
 * Sends a NavMeshAgent to the goal transform and loops a walk animation whose playback speed drops
 * with the remaining distance. Both coroutines start on enable, and the walk begins after a random
 * delay of up to one second.
 */
using UnityEngine;
using System.Collections;

public class EnemyNavigate : MonoBehaviour {
	
	Transform cachedTransform;
	NavMeshAgent nav;

	public Animation animationMesh;
	public string animationWalkClip;
	
	public Transform goal;
	
	void Awake () {
 		cachedTransform = transform;
		nav = cachedTransform.GetComponent<NavMeshAgent>();
	}
	
	IEnumerator AnimateWalk() {
		yield return new WaitForSeconds(Random.Range(0f, 1f));
		while(true) {
			animationMesh.Play(animationWalkClip);
			// Replays the clip only after the previous play has finished.
			while (animationMesh[animationWalkClip].enabled) {
				yield return null;
			}
			yield return null;
		}
	}
	
	void OnEnable () {
		StartCoroutine("AnimateWalk");
		StartCoroutine("GotoGoal");
	}
	
	IEnumerator GotoGoal () {
		yield return null;
		nav.SetDestination(goal.position);
	}
	
	void Update () {
		// Below about 33 units remaining, the speed is distance*0.03; for example, 10 units gives
		// 0.3. Beyond that it is held at 1.
		if (nav.remainingDistance * 0.03f < 1) {
			animationMesh[animationWalkClip].speed = nav.remainingDistance * 0.03f;	
		} else {
			if (animationMesh[animationWalkClip].speed != 1) {
				animationMesh[animationWalkClip].speed = 1;
			}
		}
	}
}
