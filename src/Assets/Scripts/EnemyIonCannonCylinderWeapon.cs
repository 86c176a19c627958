/*
 * When its controller has more than 2 health, starts the trigger scripts and "fire" animations. It
 * then either shows the beam with particles and sound, or starts the assigned EnemyFire. firing
 * clears after 2.2 seconds, and the beam is hidden 2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EnemyIonCannonCylinderWeapon : MonoBehaviour {

	public EnemyController controller;
	
	public Animation[] animationMeshes;
	public ParticleSystem[] particles;
	public Animation beamAnimator;
	
	private bool firing;
	
	public EnemyFire shooter;
	
	public AudioController fireSound;
	public Transform headJoint;
	
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptsMethod;
	
	public bool enemyAlive;
	
	/// <summary>
	/// Replaces any controller assigned in the inspector with the one on this object.
	/// </summary>
	void Awake () {
		controller = GetComponent<EnemyController>();
	}
	
	public void Trigger () {
		enemyAlive = false;
	}
	
	public void StopParticles () {
		foreach(ParticleSystem p in particles) {
			p.Stop();
		}
	}
	
	public IEnumerator Fire () {
		firing = true;
		
		if(controller.currentHealth > 2) {
			foreach(MonoBehaviour script in triggerScripts) {
				script.StartCoroutine(triggerScriptsMethod);
			}
			
			foreach(Animation mesh in animationMeshes) {
				mesh.CrossFade("fire", 1);	
			}
			
// without a shooter the beam gameobject is used instead of projectiles
if(!shooter) {
			
			// Stopping first makes the beam clip restart from its beginning.
			if(beamAnimator.isPlaying) beamAnimator.Stop();
			beamAnimator.gameObject.SetActive(true);
			beamAnimator.Play("fire");
			
			foreach(ParticleSystem part in particles) {
				part.Play(true);
			}
			
			if(fireSound) {
				fireSound.Play();
			}
}
else {
			
			foreach(Animation mesh in animationMeshes) {
				mesh.Play("fire");	
			}
			
			shooter.StartCoroutine("Fire");			

}

		}

		yield return new WaitForSeconds(2.2f);

		firing = false;
		yield return new WaitForSeconds(2);
		if(beamAnimator && beamAnimator.gameObject.activeSelf) beamAnimator.gameObject.SetActive(false);
	}
	
}
