/*
 * Looks up the first object tagged Special and starts the coroutine named Trigger on its
 * CommonAnimate.
 */
using UnityEngine;

public class LevelBossThornSkullStartChase : MonoBehaviour
{
	public void Trigger () 
	{
	    GameObject.FindGameObjectWithTag("Special").GetComponent<CommonAnimate>().StartCoroutine("Trigger");
	}
}
