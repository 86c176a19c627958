/*
 * Counts hits down from health, and once it drops below 1 it plays the scream, activates each
 * listed object and enables this object's sphere collider.
 */
using UnityEngine;

public class LevelBossThornSkullDamage : MonoBehaviour
{

    public AudioController screamSound;
    public GameObject[] activateObjects;
    public int health = 4;

	public void Trigger()
	{
	    health--;
	    // Starting from 4, the fourth call passes this test, and every later call passes it as
	    // well, so the effects run again on each one.
	    if (health < 1)
	    {
            if (screamSound)
                screamSound.Play();
            foreach (var a in activateObjects)
                a.SetActive(true);
            GetComponent<SphereCollider>().enabled = true;
	    }
	}
}
