/*
 * Moves the object each physics step by a fixed or randomly picked velocity, in local space, or in
 * world space when useGlobalSettings is set. With alwaysActive off it waits for Trigger, and each
 * enable clears that activation.
 */
using UnityEngine;

public class CommonTranslate : MonoBehaviour 
{
	public bool alwaysActive = true;
	public Vector3 translation;
	public bool randomValue;
	public bool useGlobalSettings;
	public bool resetLocalPosition;
	
	bool activated;
	Vector3 realTranslation;
	
	private void FixedUpdate() 
	{
		if(alwaysActive || activated)
		{
			if(!useGlobalSettings)
			{
				transform.Translate(realTranslation*Time.deltaTime);
			}
			else
			{
				transform.position += realTranslation*Time.deltaTime;
			}
		}
	}
	
	public void OnEnable()
	{
		if(resetLocalPosition)
		{
			transform.localPosition = Vector3.zero;
		}
		
		if(activated)
		{
			activated = false;	
		}
		
		if(!randomValue)
		{
			realTranslation = translation;
		}
		else
		{
			// Each axis is drawn from plus or minus translation on every enable.
			realTranslation = new Vector3(Random.Range(-translation.x,translation.x),Random.Range(-translation.y,translation.y),Random.Range(-translation.z,translation.z));
		}
	}
	
	public void Trigger()
	{
		activated = true;
	}
}
