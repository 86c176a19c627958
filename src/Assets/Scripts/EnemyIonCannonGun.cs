/*
 * Fires the gun when its z rotation lies between 330 and 359 degrees while gunsActive and the
 * controller's enemyActive are both set. Firing enables the box collider and plays audio, muzzle
 * flash and fire animations, plus the optional shake and shot. The collider stays on until the
 * first fire animation stops. Trigger subtracts this gun from the boss's alive count and takes one
 * from the boss bar.
 */
using UnityEngine;

public class EnemyIonCannonGun : MonoBehaviour {
	public bool gunsActive = false;
	public Animation[] animationMeshes;
	public CommonActivate muzzleFlash;
	public EnemyFire shooter;
	public AudioController activateAudio;
	
	EnemyController controller;
	BoxCollider boxCollider;
	
	public CameraShake shaker;
	
	void Awake () {
		boxCollider = GetComponent<BoxCollider>();
		controller = GetComponent<EnemyController>();
		boxCollider.enabled = false;
	}
	
	void Update () {
		if (gunsActive && controller.enemyActive) {
			if (transform.eulerAngles.z > 330) {
				// Waiting for the first animation to stop limits firing to once per animation
				// while the angle stays in the window.
				if (transform.eulerAngles.z < 359 && !animationMeshes[0].isPlaying) {
					boxCollider.enabled = true;
					activateAudio.Play();
					muzzleFlash.Trigger();
					foreach(Animation animationMesh in animationMeshes) {
						animationMesh.Play("fire");
					}
					if (shaker) {
						shaker.StartCoroutine("Trigger");
					}
					if (shooter) {
						shooter.StartCoroutine("Fire");
					}
					return;
				}
			}
		}
		if (!animationMeshes[0].isPlaying) {
			boxCollider.enabled = false;
		}
	}
	
	public void Trigger() {
		GameObject.Find("enemyIonCannon").GetComponent<LevelBossIonCannon>().aliveGuns--;
		Global.bossBar.Subtract(1f);
	}
}
