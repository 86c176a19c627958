/*
 * Sets the second material's _MainTex to the skinTexture of the SkinSet on the user state's
 * ShipSkin, on Start and on Paint.
 */
using UnityEngine;

public class SkinPaintToShip : MonoBehaviour {

		public Renderer setToRenderer;

		private void Start() {
				Paint();
		}

		public void Paint() {
				setToRenderer.materials[1].SetTexture("_MainTex", GameUserState.Instance().ShipSkin.GetComponent<SkinSet>().skinTexture);
		}
}
