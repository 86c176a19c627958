/*
 * Each time the object is enabled, moves it to y = 0 and turns it toward angles (0, 180, 0) over
 * liftTime seconds. LerpAngle takes each angle the short way round.
 */
using UnityEngine;
using System.Collections;

public class EnemyLiftToZero : MonoBehaviour {

	public float liftTime = 1f;
	
	public void OnEnable () {
		StartCoroutine(Lift());
	}
	
	IEnumerator Lift () {
		
		Vector3 startPos = transform.position;
		Vector3 endPos = new Vector3(startPos.x, 0, startPos.z); 
		Vector3 startRot = transform.eulerAngles;
		Vector3 endRot = new Vector3(0, 180, 0);
		
		float t = 0f;
		while (t < 1) {
			transform.position = new Vector3( Mathf.Lerp(startPos.x, endPos.x, t),
			                                  Mathf.Lerp(startPos.y, endPos.y, t),
			                                  Mathf.Lerp(startPos.z, endPos.z, t));
			transform.eulerAngles = new Vector3( Mathf.LerpAngle(startRot.x, endRot.x, t),
			                                     Mathf.LerpAngle(startRot.y, endRot.y, t),
			                                     Mathf.LerpAngle(startRot.z, endRot.z, t));			
			// Example: liftTime 2 at 60 frames per second adds about 0.0083 to t per frame, about
			// 120 frames in all.
			t += Time.deltaTime / liftTime;

			yield return null;
		}
	}
	
}
