/*
 * Shows an intel texture on a display object by activating it with a sound and an activate
 * animation. HideIntel plays the pack sound and animation and deactivates the object once the
 * animation stops.
 */
using UnityEngine;
using System.Collections;

public class MenuIntelDisplay : MonoBehaviour 
{
    static MenuIntelDisplay cont;

    public Renderer intelDisplay;
    public GameObject intelObject;
    public Animation intelAnimator;
    public AudioController audioActivate;
    public AudioController audioPack;
	
	/// <summary>
	/// Finds and caches the scene instance on first use, and returns null with a logged error when
	/// there is none.
	/// </summary>
	public static MenuIntelDisplay Instance()
	{
		if (!cont)
		{
		    cont = (MenuIntelDisplay)FindObjectOfType(typeof(MenuIntelDisplay));
			if (!cont)
				Debug.LogError("No script found!");
		}
		return cont;	
	}

	public void DisplayIntel(Texture intelTexture)
    {
        audioActivate.Play();
        intelObject.SetActive(true);
        // Puts the given texture into the display material's _MainTex slot.
        intelDisplay.material.SetTexture("_MainTex", intelTexture);
        intelAnimator.Play("activate");
    }

    public IEnumerator HideIntel()
    {
        audioPack.Play();
        intelAnimator.Play("pack");
        // Waits until the pack animation stops before deactivating the object, so it is not cut
        // off mid-animation.
        while (intelAnimator.isPlaying)
            yield return null;
        intelObject.SetActive(false);
    }
}
