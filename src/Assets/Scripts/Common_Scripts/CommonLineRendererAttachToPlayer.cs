/*
 * Each physics step, draws a two-point line from this object to the player ship, whose transform
 * is fetched from Global once and cached.
 */
using UnityEngine;

public class CommonLineRendererAttachToPlayer : MonoBehaviour
{
	public LineRenderer lren;
	
	void OnEnable()
	{
		lren.SetVertexCount(2);
	}
	
	private Transform cachedPlayerTransform;
	
	void FixedUpdate()
	{
		if(cachedPlayerTransform == null)
		{
			cachedPlayerTransform = Global.playerShip.transform;
		}
		
		lren.SetPosition(0, transform.position);
		lren.SetPosition(1, cachedPlayerTransform.position);
	}
}
