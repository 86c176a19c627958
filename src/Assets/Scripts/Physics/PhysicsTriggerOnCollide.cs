/*
 * When a collision involves an object with the matching tag, or any object when ifTag is empty,
 * starts the named method as a coroutine on each listed script.
 */
using UnityEngine;

public class PhysicsTriggerOnCollide : MonoBehaviour
{
	public string ifTag;
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptsMethod = "Trigger";

    void OnCollisionEnter(Collision collision)
    {
    	if(string.IsNullOrEmpty(ifTag) || collision.transform.tag == ifTag)
	        foreach(MonoBehaviour triggerScript in triggerScripts)
				triggerScript.StartCoroutine(triggerScriptsMethod);
    }
}
