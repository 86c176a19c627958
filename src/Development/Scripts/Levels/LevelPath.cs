/*
 * Draws a path point in the editor as a short cyan line along its forward axis, plus a line to
 * nextPoint.
 */
using UnityEngine;

public class LevelPath : MonoBehaviour 
{
	public Transform nextPoint;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine( transform.position, transform.position + transform.TransformDirection(Vector3.forward) * 5.0f);
		
		if (nextPoint)
		{
			Gizmos.DrawLine( transform.position, nextPoint.position);
		}
	}
}
