/*
 * Trigger stops the CommonRotateAdvanced on the first object found tagged Special.
 */
using UnityEngine;

public class LevelNukeStopRotator : MonoBehaviour
{
	public void Trigger()
	{
		GameObject.FindGameObjectWithTag("Special").GetComponent<CommonRotateAdvanced>().Stop();
	}
}
