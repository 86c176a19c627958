/*
 * On mouse down, starts the coroutine named triggerOnTouch on master when master is set.
 */
using UnityEngine;

public class MenuPauseButton : MonoBehaviour
{
	public MonoBehaviour master;
	public string triggerOnTouch;

	void OnMouseDown()
	{
        Debug.Log("Triggering");
		if (master != null)
		{
			master.StartCoroutine(triggerOnTouch);
		}
	}
}
