/*
 * Leapfrogs this terrain piece along Z to keep it near the player zone, shifting it by about twice
 * its renderer's Z size once it drifts past threshold in the direction it moves.
 */
using UnityEngine;

public class LevelScrewerReboundGeo : MonoBehaviour
{
    public float threshold;
    public bool terrainMovingDown;
    public Renderer boundsRenderer;

    void Awake()
    {
        // Falls back to this object's own renderer when no bounds renderer is assigned.
        if (boundsRenderer == null)
        {
            boundsRenderer = transform.renderer;
        }
    }

	void Update () 
	{
	    if (!terrainMovingDown)
	    {
            //is the level moving away?
	        if (transform.position.z - Global.playerZone.position.z > threshold)
	        {
                // With a bounds Z size of 100, the piece moves back by 195 units.
                transform.position -= new Vector3(0, 0, boundsRenderer.bounds.size.z * 2 - 5);
	        }
	    }
        if (terrainMovingDown)
        {
            //is the level moving toward?
            if (transform.position.z - Global.playerZone.position.z < -threshold)
            {
                // With a bounds Z size of 100, the piece moves forward by 190 units.
                transform.position += new Vector3(0, 0, boundsRenderer.bounds.size.z * 2 - 10);
            }
        }
	}
}
