/*
 * Starts a Stop coroutine by name on every listed script, on Trigger or on enable when
 * triggerOnEnable is set.
 */
using UnityEngine;

public class CommonStop : MonoBehaviour 
{
	public MonoBehaviour[] stopScripts;
	public bool triggerOnEnable;
	
	public void OnEnable()
	{
		if(triggerOnEnable)
			Trigger();
	}
	
	public void Trigger()
	{
		foreach(MonoBehaviour m in stopScripts)
		{
			m.StartCoroutine("Stop");
		}	
	}
}
