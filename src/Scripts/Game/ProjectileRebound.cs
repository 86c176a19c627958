/*
 * A trigger volume that deflects projectiles tagged ProjectilePlayer or ProjectileEnemy that carry
 * a ProjectileController. Reboundable ones reverse; all others call EndLife.
 */
using UnityEngine;

public class ProjectileRebound : MonoBehaviour {

	public ParticleSystem deflectEffect;
	public AudioController audioOnHit;

	public void OnTriggerEnter(Collider collider) {
			if(collider.tag == "ProjectilePlayer" || collider.tag == "ProjectileEnemy") {
		
				ProjectileController proj = collider.GetComponent<ProjectileController>();

				if(proj) {
					if(deflectEffect) {
						deflectEffect.Play();
					}
					if(audioOnHit) {
						audioOnHit.Play();
					}
					if(proj.reboundable) {
						proj.Rebound();
					} else {
						proj.EndLife();
					}
				}
			}
		}

}
