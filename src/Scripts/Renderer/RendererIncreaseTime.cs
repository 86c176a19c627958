/*
 * Produces a sawtooth on a material float, only when OverrideUse is set. Each fixed step adds
 * deltaTime times speedMultiplier, and the value drops to 0 once it passes 1. Updates pause while
 * the renderer is not visible. Awake caches the instanced or shared material at useMaterial. A
 * speedMultiplier of 0.5 gives about a 2-second cycle.
 */
using UnityEngine;

public class RendererIncreaseTime : MonoBehaviour {

	public int useMaterial;

	public string adjustValue = "_InputTime";
	public float speedMultiplier = 1.0f;
	public bool useSharedMaterial;

	private float increaseTime;
	private Material cachedMaterial;
	private Transform cachedTransform;
	public float randomRangeOffset;
	public bool OverrideUse;
	private bool process =true;
	public void OnEnable() {
		if(OverrideUse) {
			increaseTime = 0.0f;
		}
	}
	
	private void Awake() {
		if(OverrideUse) {
			cachedTransform = transform;
			if(!useSharedMaterial) {
				cachedMaterial = cachedTransform.renderer.materials[useMaterial];
			} else {
				cachedMaterial = cachedTransform.renderer.sharedMaterials[useMaterial];
			}

			if(randomRangeOffset != 0) {
				// Randomizes speed once. A multiplier of 1 with offset 0.2 becomes 0.8 to 1.2.
				speedMultiplier -= Random.Range(-randomRangeOffset, randomRangeOffset);
			}

		}
	}
	
	private void FixedUpdate() {
		if(process) {
			if(OverrideUse) {
				increaseTime += Time.deltaTime * speedMultiplier;
				// Drops to exactly 0 and keeps no remainder.
				if(increaseTime > 1.0f) {
					increaseTime = 0f;
				}
				cachedMaterial.SetFloat(adjustValue, increaseTime);
			}
		}
	}

	private void OnBecameInvisible() {
		process = false;
	}

	private void OnBecameVisible() {
		process = true;
	}
}
