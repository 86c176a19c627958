/*
 * Fires enemy projectiles from a pool at each configured spawn offset and angle relative to this
 * object, after an optional delay and with one sound per Trigger. The whole spawn list is fired
 * repeatFireTimes times, with a pause of delayBetweenFires after each shot.
 */
using UnityEngine;
using System.Collections;

public class CommonSimpleFireProjectile : MonoBehaviour 
{
	public ProjectileSpawn[] spawns;
	public float startDelay;
	public bool fireOnStart;
	public AudioController fireSound;
	public int repeatFireTimes = 1;
	public float delayBetweenFires = 0.05f;
	
	private bool firing;
	
	private void OnEnable()
	{
		if(fireOnStart)
		{
		StartCoroutine(Trigger());
		}
	}
	
	private void Fire()
	{
		StartCoroutine(Trigger());
	}
	
	public IEnumerator Trigger()
	{
		if(startDelay != 0)
		{
			yield return new WaitForSeconds(startDelay);
		}
		else
		{
			// Without a delay, it still waits one frame before firing.
			yield return null;
		}
		
	    if(fireSound)
		{
			fireSound.Play();
		}
		
		// firePoolAmount counts down the rounds left.
		int firePoolAmount = repeatFireTimes;
		while(firePoolAmount > 0)
		{
			foreach(ProjectileSpawn spawn in spawns)
			{
				FireProj(spawn);
				
				if(delayBetweenFires != 0)
				{
					yield return new WaitForSeconds(delayBetweenFires);
				}
			}
			firePoolAmount--;
			yield return null;
		}
	}
	
	public void FireProj(ProjectileSpawn s)
	{
		Transform proj = PathologicalGames.PoolManager.Pools["ProjectilesEnemy"].Spawn(s.projectile);

		// A null spawn from the pool skips this shot.
		if(proj == null)
			return;
		
		ProjectileEnemyController controller = proj.GetComponent<ProjectileEnemyController>();
		controller.Fire(transform.position+s.spawnOffset,s.spawnAngle,null);
	}
	
	[System.Serializable]
	public class ProjectileSpawn
	{
		public Transform projectile;
		public Vector3 spawnOffset;
		public float spawnAngle;
	}
}
