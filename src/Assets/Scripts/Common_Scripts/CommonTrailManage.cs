/*
 * Rebuilds this object's trail renderers fresh on each enable. The first Set records each
 * TrailRenderer's time, widths and material and destroys it, and a frame later GenerateTrails adds
 * new TrailRenderer components with those settings. The rebuilt trails are destroyed on disable,
 * by EmptyTrails, or at the end of an optional fade that shrinks each trail's time to zero over
 * fadeOutTime.
 */
using UnityEngine;
using System.Collections;

public class CommonTrailManage : MonoBehaviour 
{
	public float fadeOutTime;
	
	private TrailRenderer[] trailRenderers;
	private TrailRenderer[] inUseTrails = new TrailRenderer[0];
	private float[] trailTimes;
	private float[] trailStartSizes;
	private float[] trailEndSizes;
	private Material[] trailMaterials;
	
	void Awake()
	{
		trailRenderers = GetComponents<TrailRenderer>();
	}
	
	void OnEnable()
	{
		Set();
	}
	
	public void Set()
	{
		if(trailRenderers.Length > 0)
		{
			trailTimes = new float[trailRenderers.Length];
			trailStartSizes = new float[trailRenderers.Length];
			trailEndSizes = new float[trailRenderers.Length];
			trailMaterials = new Material[trailRenderers.Length];
			
			for(int i=0;i<trailRenderers.Length;i++)
			{
				trailTimes[i] = trailRenderers[i].time;
				trailStartSizes[i] = trailRenderers[i].startWidth;
				trailEndSizes[i] = trailRenderers[i].endWidth;
				trailMaterials[i] = trailRenderers[i].material;
				
				Destroy(trailRenderers[i]);
			}
			
			// Emptying the array makes later Set calls skip the capture and reuse the recorded
			// settings.
			trailRenderers = new TrailRenderer[0];
		}	
		StartCoroutine("GenerateTrails");
	}
	
	public IEnumerator GenerateTrails()
	{
		// Waits one frame so the Destroy calls above take effect before new components are added.
		yield return null;
		
		inUseTrails = new TrailRenderer[trailTimes.Length];
		
		for(int i=0;i<trailTimes.Length;i++)
		{
			TrailRenderer trail = gameObject.AddComponent("TrailRenderer") as TrailRenderer;
		
			trail.time = trailTimes[i];
			trail.startWidth = trailStartSizes[i];
			trail.endWidth = trailEndSizes[i];
			trail.material = trailMaterials[i];
			
			inUseTrails[i] = trail;
		}
		
		if(fadeOutTime != 0)
		{
			StartCoroutine(FadeOutTrail());
		}
	}
	
	public void Reset()
	{
		foreach(TrailRenderer trail in inUseTrails)
		{
			Destroy(trail);		
			inUseTrails = new TrailRenderer[0];
		}
		Set();
	}
	
	void OnDisable()
	{
		foreach(TrailRenderer trail in inUseTrails)
		{
			Destroy(trail);		
			inUseTrails = new TrailRenderer[0];
		}
	}
	
	public void EmptyTrails()
	{
		foreach(TrailRenderer trail in inUseTrails)
		{
			Destroy(trail);		
			inUseTrails = new TrailRenderer[0];
		}
	}
	
	private IEnumerator FadeOutTrail()
	{
		float t = 0;
		
		while(t < 1)
		{
			for(int i=0;i<inUseTrails.Length;i++)
				inUseTrails[i].time = Mathf.Lerp(trailTimes[i],0,t);
			
			t += Time.deltaTime/fadeOutTime;
			yield return null;
		}
		
		EmptyTrails();
	}
}
