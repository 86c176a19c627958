/*
 * Flashes lightning at random intervals. Update counts down a cooldown and starts Zap, which plays
 * thunder, shows one random thunder object for a single frame and runs ZapMaterials to pulse the
 * _Lightning shader float on every listed renderer.
 */
using UnityEngine;
using System.Collections;

public class LevelLightning : MonoBehaviour
{
	public Renderer[] tweakMaterials;
	public AudioController thunderAudio;
	public GameObject[] thunderObjects;
	
	private float thunderCooldown = 5.0f;
	
	public IEnumerator Zap()
	{
		StartCoroutine( ZapMaterials() );
		
		thunderAudio.Play();
		
		GameObject thunder = thunderObjects[Random.Range(0, thunderObjects.Length )];
		thunder.SetActive(true);
		
		yield return null;
		
		thunder.SetActive(false);
	}
	
	public IEnumerator ZapMaterials()
	{
		float t = 0.0f;
		while (t < 1.0f)
		{
			foreach (Renderer r in tweakMaterials)
			{
				// The value rises from 1 to 3 in about 1/15 s, then falls back over about half a
				// second before being reset to exactly 1.
				r.material.SetFloat( "_Lightning", Mathf.Lerp( 1, 3, t ) );
			}
			t += (Time.deltaTime*15.0f);
			yield return null;
		}
		
		t = 0.0f;
		while (t < 1.0f)
		{
			foreach (Renderer r in tweakMaterials)
			{
				r.material.SetFloat( "_Lightning", Mathf.Lerp(3, 1, t) );
			}
			t += (Time.deltaTime*2.0f);
			yield return null;
		}
		
		// Reset
		foreach (Renderer r in tweakMaterials)
		{
			r.material.SetFloat("_Lightning", 1);
		}
	}
	
	void Update()
	{
		if (thunderCooldown > 0)
		{
			thunderCooldown -= Time.deltaTime;
		}
		else
		{
			// Integer Random.Range excludes 8, so the next strike comes 3 to 10 seconds later; the
			// first comes after 5.
			thunderCooldown = 3 + Random.Range(0, 8);
			StartCoroutine( Zap() );
		}
	}
}
