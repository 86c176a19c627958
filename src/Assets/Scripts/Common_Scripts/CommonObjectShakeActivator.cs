/*
 * Starts a CommonObjectShake by setting its strength, either to setTo or to a given amount.
 */
using UnityEngine;

public class CommonObjectShakeActivator : MonoBehaviour 
{
	public CommonObjectShake shaker;
	public float setTo = 10;

	public void Trigger()
	{
		shaker.multiplier = setTo;	
	}
	
	public void ManualShake( float amount )
	{
		shaker.multiplier = amount;
	}
}
