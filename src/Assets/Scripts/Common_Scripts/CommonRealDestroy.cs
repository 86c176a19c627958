/*
 * Starts the named coroutine on every listed script, then destroys objectToDestroy, or this object
 * when none is set, after destroyDelay seconds.
 */
using UnityEngine;

public class CommonRealDestroy : MonoBehaviour 
{
	public GameObject objectToDestroy;
	public MonoBehaviour[] triggerBeforeDestruction;
	public string triggerBeforeDestructionMethod = "BeingRemoved";
	public float destroyDelay;
	
	private void Trigger()
	{
		foreach(MonoBehaviour m in triggerBeforeDestruction)
		{
			m.StartCoroutine(triggerBeforeDestructionMethod);
		}
		
		if (objectToDestroy == null)
		{
			Destroy(gameObject, destroyDelay);	
		}
		else
		{
			Destroy(objectToDestroy, destroyDelay);	
		}
	}
}
