/*
 * Slides the boss sideways toward the player ship's x position over about half a second, first
 * starting the Trigger animation on the side it moves toward.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossSquidy : MonoBehaviour {
	
	public CommonAnimate animateLeft;
	public CommonAnimate animateRight;
	
	public IEnumerator Strafe() {
		float t = 0;
		Vector3 startPos = transform.position;
		// The target is sampled once, so later player movement does not change where the slide
		// ends.
		Vector3 targetPos = Global.playerShip.transform.position;
		
		if (startPos.x < targetPos.x) {
			animateRight.StartCoroutine("Trigger");
		} else {
			animateLeft.StartCoroutine("Trigger");
		}
		
		while (t < 1) {
			transform.position = new Vector3( Mathf.Lerp(startPos.x, targetPos.x, t), transform.position.y, transform.position.z);
			t += Time.deltaTime * 2f;
			yield return null;
		}
		
	}
}
