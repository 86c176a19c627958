/*
 * Plays one named clip on a set of Animation components, optionally after a delay and in a loop.
 * Before each pass it starts coroutines by name on other behaviours, and it does the same once
 * after the last pass. The first mesh's playback decides when a pass ends. Stop only clears
 * allowLoop, so the current pass finishes and the post-animation triggers still run.
 */
using UnityEngine;
using System.Collections;

public class CommonAnimate : MonoBehaviour {

	private GameObject cachedGameObject;
	private Transform cachedTransform;

	public Animation[] animationMeshes;
	public string animationClip;
	
	public bool onStart = true;
	public float startDelay = 0f;
	
	public bool loop = false;
	public float delayBetweenLoop = 0f;
	
	public MonoBehaviour[] triggerPostAnimation;
	public string triggerPostAnimationMethod = "Trigger";
		
	public MonoBehaviour[] triggerPreAnimation;
	public string triggerPreAnimationMethod = "Trigger";
	
	public bool cleanUse = false;
	
	public bool useCrossFade = true;

	public float speed = 1f;

	public int loopLimit = 0;
	private int iterations;
	
	
	private bool allowLoop;
	
	void Awake() {
		cachedGameObject = gameObject;
		cachedTransform = transform;

		for (int i = 0; i < animationMeshes.Length; i++) {
			// Applies speed to the clip named at Awake only; clips chosen later through SetClip
			// keep whatever speed they already have.
			if (!string.IsNullOrEmpty(animationClip) && animationMeshes[i] && animationMeshes[i] && animationMeshes[i].animation[animationClip] && animationMeshes[i].animation[animationClip].speed != speed)
				animationMeshes[i].animation[animationClip].speed = speed;
		
		}
	}

	public void SetClip(string clipToPlay) {
		 animationClip = clipToPlay;
		foreach (Animation mesh in animationMeshes)
			mesh.Play(clipToPlay);
	}
	
	public IEnumerator Trigger() {
		
		if (cleanUse) {
			for (int i = 0; i < animationMeshes.Length; i++) {
				animationMeshes[i].gameObject.SetActive(true);
			}
		}
		
		if (!allowLoop) allowLoop = true;
		
		if (loopLimit != 0)
			iterations = 1;
		
		if (startDelay != 0f)
			yield return new WaitForSeconds(startDelay);
		
		while (allowLoop) {
			
			// Pre-animation triggers are skipped while this GameObject is itself inactive.
			if (triggerPreAnimation.Length > 0 && cachedGameObject.activeSelf) {
				
				for (int i = 0; i < triggerPreAnimation.Length; i++) {
					triggerPreAnimation[i].StartCoroutine(triggerPreAnimationMethod);
				}
				
			}


			for (int i = 0; i < animationMeshes.Length; i++) {
				if (useCrossFade && animationMeshes[i] && !string.IsNullOrEmpty(animationClip))
					animationMeshes[i].CrossFade(animationClip, 0.5f);
				else if (animationMeshes[i] && !string.IsNullOrEmpty(animationClip))
					animationMeshes[i].Play(animationClip);
				
			}
			
			// animationMeshes must hold at least one element, since index 0 is the timing
			// reference for every pass.
			while (animationMeshes[0].IsPlaying(animationClip)) 
				yield return null;
			
			
			if (cleanUse) {
				for (int i = 0; i < animationMeshes.Length; i++) {
					animationMeshes[i].gameObject.SetActive(false);
				}
			}
			
			yield return null;
			
			// With loopLimit 3, iterations starts at 1 and becomes 2 and then 3 after the first
			// two passes. The third pass breaks because 3 is not below 3, so loopLimit counts
			// passes, and 0 means unlimited.
			if (loop && (loopLimit == 0 || iterations < loopLimit)) {
				if (delayBetweenLoop != 0f)
					yield return new WaitForSeconds(delayBetweenLoop);
				if (loopLimit != 0)
					iterations++;
			} else {
				break;
			}
			
			yield return null;
			
		}
		
		if (triggerPostAnimation.Length > 0) {
			
			for (int i = 0; i < triggerPostAnimation.Length; i++) {
				triggerPostAnimation[i].StartCoroutine(triggerPostAnimationMethod);
			}
		}
	
	}
	
	public void Stop() {
		allowLoop = false;
	}
	
	private void OnEnable() {
		if (onStart)
			StartCoroutine("Trigger");
	}
}
