/*
 * Every fequency seconds, picks one random offset within ±amount and adds it to each enabled axis
 * of the position captured on enable. It then starts a coroutine that moves from the current
 * position toward that target over about fequency seconds.
 */
using UnityEngine;
using System.Collections;

public class CommonJitterPosition : MonoBehaviour {

	public bool useX;
	public bool useY;
	public bool useZ;
	public float amount;
	
	public float fequency;
	
	private float lastTimeCheck;
	
	private Vector3 origin;
	
	private Vector3 target;
	
	public void OnEnable() {
		origin = transform.position;
	}
			
	
	public void FixedUpdate() {
		
		if (Time.time > fequency + lastTimeCheck) {
			lastTimeCheck = Time.time;
			
			var offset = Random.Range(-amount, amount);
			StartCoroutine(CorrectVector(offset));
		}
	}
	
	IEnumerator CorrectVector(float offset) {

		
		// Targets always come from origin, so the offsets do not accumulate; e.g. offset 0.3 with
		// useX and useY gives origin plus (0.3, 0.3, 0).
		Vector3 target = origin;
		
		if (useX)
			target += new Vector3(offset, 0, 0);
		if (useY)
			target += new Vector3(0, offset, 0);
		if (useZ)
			target += new Vector3(0, 0, offset);
					
		
		float t = 0;
		
		Vector3 startPos = transform.position;	
			while (t < 1f) {
				
				transform.position = new Vector3(Mathf.LerpAngle(startPos.x, target.x, t), Mathf.LerpAngle(startPos.y, target.y, t), Mathf.LerpAngle(startPos.z, target.z, t));
				
				t += Time.deltaTime / fequency;
							
				yield return null;
			}
	}
}
