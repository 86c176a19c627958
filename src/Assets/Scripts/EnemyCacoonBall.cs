/*
 * On enable, grows from zero to full scale over about one second. It then waits 1.5 seconds,
 * starts the fire script's Trigger, and deactivates itself one frame later.
 */
using UnityEngine;
using System.Collections;

public class EnemyCacoonBall : MonoBehaviour {

	public EnemyFire fireScript;	
	
	IEnumerator ScaleBall () {
		float t = 0;
		while(t < 1) {
			transform.localScale = new Vector3(Mathf.Lerp(0,1,t), Mathf.Lerp(0,1,t), Mathf.Lerp(0,1,t));
			t += Time.deltaTime;
			yield return null;
		}
		
		yield return new WaitForSeconds(1.5f);
		
		fireScript.StartCoroutine("Trigger");
		
		yield return null;

		gameObject.SetActive(false);
	}
	
	void OnEnable () {
		StartCoroutine(ScaleBall());
	}
}
