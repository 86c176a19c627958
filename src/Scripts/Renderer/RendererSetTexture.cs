/*
 * Trigger writes setTo into the named texture property of each renderer. An index of 0 uses
 * sharedMaterial, and any other index uses that entry in sharedMaterials. A null setTo changes
 * nothing.
 */
using UnityEngine;

public class RendererSetTexture : MonoBehaviour {

		public Texture setTo;
		public Renderer[] setToRenderers;
		public int[] materialIndex;
		public string value = "_MainTex";
		
		public void Trigger() {
				if(setTo != null) {
						for(int i=0; i < setToRenderers.Length; i++) {
								if(materialIndex[i] != 0) {
										setToRenderers[i].sharedMaterials[materialIndex[i]].SetTexture(value, setTo);
								} else {
										setToRenderers[i].sharedMaterial.SetTexture(value, setTo);
								}
						}
				}
		}
}
