/*
 * Sweeps a firing angle from angleStart to angleEnd over curveTime seconds, spawning volleys of
 * pooled enemy projectiles along the way, one projectile per spawn entry. The firing flag blocks
 * overlapping sweeps, and Stop ends the current sweep at its next frame.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class CommonFireProjectileInterped : MonoBehaviour {
	
	
	public bool fireOnStart = false;
	
	public float curveTime = 1;
	
	public float delayBetweenFires = 0.05f;
	
	public ProjectileSpawn[] spawns;
	
	public float angleStart;
	
	public float angleEnd;
	
	public float startDelay = 0.0f;
	
	private bool stopCalled = false;
	private bool firing = false;
	
	public AudioController playAudio;
	
	public bool forceY_ToZero = false;
	
	[System.Serializable]
	public class ProjectileSpawn {
		
		public Transform projectile;
		public Vector3 spawnOffset;
	}
	 
	private void OnEnable() {
		// Disabling the object stops its coroutines, so firing is cleared here in case a sweep was
		// cut off.
		firing = false;
		if (fireOnStart)
			StartCoroutine(Trigger());
	}
	
	private void Fire() {
		StartCoroutine(Trigger());
	}
	
	public void Stop() {
		stopCalled = true;
	}
	
	public IEnumerator Trigger() {
		
		if (!firing) {
			stopCalled = false;
			
			if (startDelay != 0.0f)
				yield return new WaitForSeconds(startDelay);
			else
				yield return null;
			
			firing = true;
			
			if (playAudio)
				playAudio.Play();
			
			float t = 0f;
			
			float angle = angleStart;
				
			float lastTime = t;
			
			while (!stopCalled) {
				
				angle = Mathf.Lerp(angleStart, angleEnd, t);

				// delayBetweenFires is measured in sweep progress, not seconds: with curveTime 2
				// and 0.05, volleys come about every 0.1 seconds, and the first volley waits until
				// progress passes 0.05.
				if (t - delayBetweenFires > lastTime) {
				
					foreach (ProjectileSpawn s in spawns) {
						FireProj(s, angle);
						
					}
					
					lastTime = t;
				}
				
				t += Time.deltaTime / curveTime;
				
				if (t > 1.0f)
					break;
				
				yield return null;
				
			}
	
			firing = false;
		}
	}
	
	public void FireProj(ProjectileSpawn s, float angle) {
		var fire = PoolManager.Pools["ProjectilesEnemy"].Spawn(s.projectile);
		
		if (fire == null) return;
		
		ProjectileEnemyController projController = fire.GetComponent<ProjectileEnemyController>();
		
		if (!forceY_ToZero)
			projController.Fire(transform.position + s.spawnOffset, angle, null);
		else
			projController.Fire(new Vector3(transform.position.x, 0, transform.position.z) + s.spawnOffset, angle, null);
	}
	
}
