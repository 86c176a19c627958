/*
 * Trigger plays every listed particle system, passing playChildren so their child systems start
 * too.
 */
using UnityEngine;

public class ParticlePlay : MonoBehaviour {

	// INSPECTOR VARIABLES	
	public ParticleSystem[] effects;
	public bool playChildren;
	
	public void Trigger () {
		foreach (ParticleSystem system in effects) {
			system.Play(playChildren);
		}
	}
}
