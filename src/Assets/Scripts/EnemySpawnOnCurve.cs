/*
 * Spawns a pooled enemy at this object's position one frame after Trigger starts, or after
 * enabling when onStart is set. It hands the spawn this curve and start delay and starts its
 * Bezier-following Trigger coroutine. The spawn can also be linked to the EnemyChainMaster on this
 * object's parent, as a kill-chain member, as its chainMaster, or both.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnOnCurve : MonoBehaviour {
	
	public Transform objectToSpawn;
	public string spawnPool = "Enemies";
	public BezierSpline curve;
	public float startDelay;
	
	public bool onStart = false;
	public bool setForKillOnChainMaster;
	public bool setChainMasterOnController;
	
	void OnEnable () {
		if (onStart) {
			StartCoroutine(Trigger());
		}
	}
	
	public IEnumerator Trigger () {
		yield return null; 
		// Nothing spawns if this object is inactive once the frame has passed.
		if (gameObject.activeSelf) {
			Transform newSpawn = PathologicalGames.PoolManager.Pools[spawnPool].Spawn(objectToSpawn, transform.position, Quaternion.identity);
			
			EnemyFollowBezier newSpawnBezier = newSpawn.GetComponent<EnemyFollowBezier>();
			
			newSpawnBezier.spline = curve;
			newSpawnBezier.startDelay = startDelay;
			newSpawnBezier.StartCoroutine("Trigger");
			
			EnemyController cont = newSpawn.GetComponent<EnemyController>();
			// Read from the parent, so either flag needs a parent that carries an
			// EnemyChainMaster.
			EnemyChainMaster chainMaster = transform.parent.GetComponent<EnemyChainMaster>();
			
			if (setForKillOnChainMaster) {
				chainMaster.AddToKillChain(cont);
			}
			
			if (setChainMasterOnController) {
				cont.chainMaster = chainMaster;
			}
		}
	}
}
