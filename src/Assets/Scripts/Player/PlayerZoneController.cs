/*
 * Registers itself globally as the zone controller. Each frame while the player is active and the
 * level runs, it eases its z toward zGoal and moves the shared touch goal's y by the same step. It
 * also shows the garage, or plays its waiting animation and hides it a second later.
 */
using UnityEngine;
using System.Collections;

public class PlayerZoneController : MonoBehaviour
{
	public float		zGoal;
	public float		goalSpeed = 5.0f;
	public GameObject	garage;

	void Awake() 
	{ 
		Global.playerZoneController = this;
	}

	void Update()
	{
		// A zGoal of exactly 0 turns the easing off.
		if(zGoal != 0.0f && (Global.playerActive && !Global.levelController.levelHasEnded))
		{
			// Update touch goal as player moves.
			float newZ = Mathf.Lerp(transform.position.z, zGoal, goalSpeed * Time.deltaTime);
			Global.touchGoal = new Vector2(Global.touchGoal.x, Global.touchGoal.y - (transform.position.z - newZ));

			transform.position = new Vector3(transform.position.x, transform.position.y, newZ);
		}
	}

    void OnLevelWasLoaded()
    {
		transform.localPosition = Vector3.zero;
    }

    public void ActivateGarage()
    {
    	garage.SetActive(true);
    }

    public IEnumerator HideGarage()
    {
    	garage.animation.Play("waiting");
    	yield return new WaitForSeconds(1.0f);
		garage.SetActive(false);
    }

}
