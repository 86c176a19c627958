/*
 * Flies the object along +z at 170 units per second for five seconds, then starts the Trigger
 * coroutine on the LevelEnd of the object named "end".
 */
using UnityEngine;
using System.Collections;

public class EnemyIonCannonExit : MonoBehaviour {

	public IEnumerator Trigger() {
		float endTime = 5f;
		while (endTime > 0) {
			transform.position = transform.position + new Vector3(0, 0, 170) * Time.deltaTime;
			endTime -= Time.deltaTime;
			yield return null;
		}
		GameObject.Find("end").GetComponent<LevelEnd>().StartCoroutine("Trigger");
	}
	
}
