/*
 * When any collider enters this trigger, starts the named coroutine on every listed script, only
 * the first time unless triggerOnlyOnce is off.
 */
using UnityEngine;

public class CommonTriggerEnter : MonoBehaviour 
{
	public MonoBehaviour[] triggerScripts;
	public string triggerScriptsMethod = "Trigger";
	public bool	triggerOnlyOnce = true;
	bool triggered;
	
	
	private void OnTriggerEnter()
	{
		if(!triggerOnlyOnce || (triggerOnlyOnce && !triggered))
		{
			triggered = true;
			foreach(MonoBehaviour m in triggerScripts)
			{
				
				m.StartCoroutine(triggerScriptsMethod);
			}
		}
	}
}
