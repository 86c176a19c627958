/*
 * Starts the named method as a coroutine on each listed script when something with the matching
 * tag, or anything when ifTag is empty, enters. useCollision chooses solid collisions instead of
 * trigger overlaps.
 */
using UnityEngine;

public class PhysicsTriggerOnTriggerCollision : MonoBehaviour
{
	public bool			useCollision;
	public string		ifTag;
	public MonoBehaviour[]	triggerScripts;
	public string 		triggerScriptsMethod = "Trigger";

	void OnTriggerEnter (Collider collision) 
	{
		if(!useCollision)
		{
	    	Debug.Log("Enter");
	    	if(string.IsNullOrEmpty(ifTag) || collision.transform.tag == ifTag)
		        foreach(MonoBehaviour triggerScript in triggerScripts)
					triggerScript.StartCoroutine(triggerScriptsMethod);
		}
    }

    void OnCollisionEnter(Collision collision)
    {
    	if(useCollision)
    	{
	    	Debug.Log("Enter");
	    	if(string.IsNullOrEmpty(ifTag) || collision.transform.tag == ifTag)
		        foreach(MonoBehaviour triggerScript in triggerScripts)
					triggerScript.StartCoroutine(triggerScriptsMethod);
		}
    }

}
