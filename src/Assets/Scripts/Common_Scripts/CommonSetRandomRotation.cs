/*
 * On each enable, adds a random offset within plus or minus randomRotation per axis to the current
 * world rotation, so repeated enables add up.
 */
using UnityEngine;

public class CommonSetRandomRotation : MonoBehaviour 
{
	public Vector3 randomRotation;
	
	private void OnEnable()
	{
		transform.eulerAngles = transform.eulerAngles+new Vector3(Random.Range(-randomRotation.x,randomRotation.x),Random.Range(-randomRotation.y,randomRotation.y),Random.Range(-randomRotation.z,randomRotation.z));
	}
}
