/*
 * Publishes this object's transform as the shared player zone when it wakes.
 */
using UnityEngine;

public class PlayerSetZone : MonoBehaviour
{
	void Awake()
	{
		Global.playerZone = transform;
    }
}
