/*
 * Each physics step, follows Global.playerShip or Global.playerZone plus an offset, either
 * snapping to it or easing toward it axis by axis. The target is picked again in Start and on
 * every enable, and the object can jump to it at once. Stop drops the target, so the object halts
 * until the next enable.
 */
using UnityEngine;

public class CommonLerpFollowPlayerZone : MonoBehaviour {
	
	public float speed = 5.0f;
	
	
	public Vector3 offset;
	
	public bool startAtTarget = false;
	
	public bool followPlayerX = false;
	
	public bool straightAttachment = false;

	private Transform followTransform;
	
	private Transform cachedTransform;
	
	public bool usePlayer;
	
	private Transform cachedPlayerShip;

	private void Awake() {
		cachedTransform = transform;
	}
	
	private void Start() {
		if (usePlayer)
			followTransform = Global.playerShip.transform;
		else
			followTransform = Global.playerZone;
			
		if (startAtTarget) {
			transform.position = followTransform.position + offset;
		}
	}
	
	private void OnEnable() {
		if (usePlayer)
			followTransform = Global.playerShip.transform;
		else
			followTransform = Global.playerZone;
			
		if (startAtTarget) {
			transform.position = followTransform.position + offset;
		}
	}
	
	
	
	void FixedUpdate () {
		if (followTransform) {
		
		
		if (straightAttachment == false) {
			
			float horizPos;
			float verticalPos;
			float horizSans;
			
			// Easing covers speed × deltaTime of the remaining gap per step: speed 5 at a 0.02
			// step closes 10 percent each step, and values of 1 or more snap because Lerp clamps.
			if (followPlayerX == false || usePlayer) {
				horizPos = Mathf.Lerp(cachedTransform.position.x, followTransform.position.x + offset.x, speed * Time.deltaTime);
				
				verticalPos = Mathf.Lerp(cachedTransform.position.y, followTransform.position.y + offset.y, speed * Time.deltaTime);
				
				horizSans = Mathf.Lerp(cachedTransform.position.z, followTransform.position.z + offset.z, speed * Time.deltaTime);
				
				cachedTransform.position = new Vector3(horizPos, verticalPos, horizSans);
			} else {
				
				// When followPlayerX is set and the zone is followed, x tracks the player ship
				// while y and z track the zone; the ship transform is cached on first use.
				if (cachedPlayerShip == null)
					cachedPlayerShip = Global.playerShip.transform;
				
				horizPos = Mathf.Lerp(cachedTransform.position.x, cachedPlayerShip.position.x + offset.x, speed * Time.deltaTime);
				
				verticalPos = Mathf.Lerp(cachedTransform.position.y, followTransform.position.y + offset.y, speed * Time.deltaTime);
				
				horizSans = Mathf.Lerp(cachedTransform.position.z, followTransform.position.z + offset.z, speed * Time.deltaTime);
				
				cachedTransform.position = new Vector3(horizPos, verticalPos, horizSans);
			}
			
		} else {
			cachedTransform.position = followTransform.position + offset;
		}
		
		}
		
	}
	
	private void Stop() {
		followTransform = null;
	}
	
	
}
