/*
 * Moves this object under the player zone on the first fixed step where a zone exists, then stops
 * checking.
 */
using UnityEngine;

public class PoolParentToZone : MonoBehaviour
{
	
	private bool set = false;

    void FixedUpdate()
    {
    	if(Global.playerZone && !set)
    		if(Global.playerZone.transform)
    		{
				transform.parent = Global.playerZone.transform;
				set = true;
			}
    }
	
}
