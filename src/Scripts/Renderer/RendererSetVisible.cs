/*
 * Trigger shows or hides each listed renderer to match setTo, writing only where the state
 * differs.
 */
using UnityEngine;

public class RendererSetVisible : MonoBehaviour {
	
	public bool setTo;
	public Renderer[] renderers;
	
	public void Trigger() {
		for(int i=0; i < renderers.Length; i++) {
			if(renderers[i].renderer.enabled != setTo) {
				renderers[i].renderer.enabled = setTo;
			}
		}
	}
}
