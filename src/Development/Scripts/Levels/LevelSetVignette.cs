/*
 * Puts the vignette texture on the HUD vignette's GUITexture at start and logs the HUD object a
 * second later.
 */
using UnityEngine;
using System.Collections;

public class LevelSetVignette : MonoBehaviour
{
	public Texture2D vignette;
	
	void Start()
	{
		Debug.Log( "DOING VINETTE THING");
		StartCoroutine("CheckVinette");
		Global.hudVignette.GetComponent<GUITexture>().texture = vignette;
	}
	
	IEnumerator CheckVinette()
	{
		yield return new WaitForSeconds(1);
		Debug.Log("Using vinette as " + Global.hudVignette);
	}
}
