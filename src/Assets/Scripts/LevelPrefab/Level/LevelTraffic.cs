/*
 * Trigger loops forever: after startDelay, it snaps back to the start position and moves by
 * moveSpeed per second for moveTime seconds. For example, (0,0,50) over 3 s covers about 150
 * units.
 */
using UnityEngine;
using System.Collections;

public class LevelTraffic : MonoBehaviour {

	public bool onStart;

	public float startDelay;
	public float moveTime = 3f;

	public Vector3 moveSpeed;

	private Vector3 startPosition;

	public IEnumerator Trigger () {
		startPosition = transform.position;
		yield return new WaitForSeconds(startDelay);
		while(true) {
			transform.position = startPosition;
			float lastReboundTime = Time.time;
			while(lastReboundTime + moveTime > Time.time) {
				transform.Translate(moveSpeed * Time.deltaTime);
				yield return null;
			}
			yield return null;
		}
	}

	void Start() {
		if(onStart) {
			StartCoroutine("Trigger");
		}
	}
}
