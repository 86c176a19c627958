/*
 * Plays a randomly chosen clip from animationClips on every mesh and waits for the clip's length.
 * When loop is set it keeps picking new clips until Stop clears allowLoop.
 */
using UnityEngine;
using System.Collections;

public class CommonAnimateRandom : MonoBehaviour {

	public Animation[] animationMeshes;
	public string[] animationClips;
	
	public bool playOnEnable = true;
	
	public bool loop = false;
	
	private bool allowLoop;

	private void OnEnable() {
		if (playOnEnable)
			StartCoroutine("PlayAnimation");
	}
	
	public IEnumerator PlayAnimation() {
		
		allowLoop = true;
		
		while(allowLoop == true) {
			
			// Integer Random.Range excludes the upper bound, so with three clips the index is 0, 1
			// or 2.
			var randomClip = animationClips[Random.Range(0, animationClips.Length)];			
			
			foreach (Animation mesh in animationMeshes)
				mesh.Play(randomClip);


			yield return new WaitForSeconds(animationMeshes[0][randomClip].length);
	
			yield return null;
			
			if (!loop)
				break;
			
			while (animationMeshes[0].isPlaying)
				yield return null;
			
			
		}
	}
	
	public void Stop() {
		allowLoop = false;
	}
}
