/*
 * Spins the object each physics step by rotationVector degrees per second, or by a random rate per
 * axis within plus or minus rotationVector picked on enable. It pauses while its renderer is not
 * visible to any camera.
 */
using UnityEngine;

public class CommonRotate : MonoBehaviour 
{

	public Vector3 rotationVector;
	public bool setRandom;
	
	bool rotating;
	/// <summary>
	/// Starts true so rotation runs before the first visibility callback.
	/// </summary>
	bool process = true;
	Vector3 randomRotation;
	
	private Transform cachedTransform;
	private void Awake()
	{
		cachedTransform = transform;
	}

	private void OnEnable()
	{
		if(setRandom)
		{
			SetRandom();
		}
		
		if(!rotating)
		{
			rotating = true;
		}
	}

    void OnBecameInvisible()
    {
        process = false;
    }
    void OnBecameVisible()
    {
        process = true;
    }

	private void SetRandom()
	{
		// Example: rotationVector (0, 90, 0) gives a y rate anywhere from -90 to 90.
		randomRotation = new Vector3(Random.Range(-rotationVector.x,rotationVector.x),Random.Range(-rotationVector.y,rotationVector.y),Random.Range(-rotationVector.z,rotationVector.z));
	}

	private void FixedUpdate()
	{
		if(rotating && process)
		{
			if(!setRandom)
			{
				cachedTransform.Rotate(rotationVector*Time.deltaTime);
			}
			else
			{
				cachedTransform.Rotate(randomRotation*Time.deltaTime);
			}
		}
	}
	
	public void Trigger()
	{
		if(!rotating)
		{
			rotating = true;
		}
	}
	
	public void Stop()
	{
		rotating = false;	
	}

}
