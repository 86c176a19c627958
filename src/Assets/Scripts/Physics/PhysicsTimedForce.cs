/*
 * Sets the attached rigidbody's velocity to force after waiting timeStart seconds, or a single
 * frame when timeStart is zero; the wait starts from OnEnable, from Start, or from any outside
 * caller.
 */
using UnityEngine;
using System.Collections;

public class PhysicsTimedForce : MonoBehaviour
{

	public float	timeStart = 3.0f;
	public bool		activateOnEnable;
	public bool		activateOnStart;
	public Vector3	force;

	public IEnumerator Trigger()
	{
		if(timeStart == 0.0f)
			yield return null;
		else		
			yield return new WaitForSeconds(timeStart);

		Debug.Log("Applying force: " + force);
		// The velocity is assigned, not added, so it replaces any motion the body already has.
		rigidbody.velocity = force;
	}

	public void OnEnable()
	{
		if(activateOnEnable)
			StartCoroutine(Trigger());
	}

	public void Start()
	{
		if(activateOnStart)
			StartCoroutine(Trigger());
	}
}
