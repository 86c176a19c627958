/*
 * Collects enemy controllers. KillChain instant-kills them in the order they were added, waiting
 * delayPerKill between kills; EnemyController starts it on death when configured.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyChainMaster : MonoBehaviour {
	
	public List<EnemyController> killOnRequest = new List<EnemyController>();
	
	public float delayPerKill = 0.5f;
	
	public void AddToKillChain (EnemyController cont) {
		killOnRequest.Add(cont);
	}
	
	public IEnumerator KillChain () {
		
		for(int a=0;a<killOnRequest.Count;a++) {
			killOnRequest[a].InstantKill();
			yield return new WaitForSeconds(delayPerKill);
		}
	}
}
