/*
 * Holds one texture that SkinPaintToShip reads as the ship skin.
 */
using UnityEngine;

public class SkinSet : MonoBehaviour {

	public Texture skinTexture;

}
