using UnityEngine;
using System.Collections;

public class LevelAnimatedCamera : MonoBehaviour {
	//begin on start? or wait for trigger
	public bool onStart;
	//animation component
	public Animation animationComponent;
	//animation clip
	public string animationClip;
	//offset
	public Vector3 offset;
	//rotation offset
	public Vector3 rotationOffset;

	//revert on end
	public bool revertOnEnd;

	//when it ends, trigger this stuff
	public MonoBehaviour[] triggerOnEnd;
	public string triggerOnEndMethod = "Trigger";
	
	//debug skip
	public bool debugSkip;
	
	//camera attach
	CameraAttach cameraAttach;
	
	//transform to return to, udpated based on revertOnEnd
	Transform previousAttachment;
	
	void Awake () {
		// Camera.main must exist in Awake and carry CameraAttach.
		cameraAttach = Camera.main.GetComponent("CameraAttach") as CameraAttach;
	}

	//called on start
	void Start() {
		if(onStart) {
			StartCoroutine("Trigger");
		}
	}

	IEnumerator Trigger() {
		// With debugSkip, no clip plays, but offsets are still reset and triggerOnEnd fires in the
		// same frame.
		if(!debugSkip) {
			//remember where the camera is attached, if this animation isn't one time only
			if(revertOnEnd) {
				previousAttachment = cameraAttach.attachTo;
			}
			//attach to this object
			cameraAttach.attachTo = transform;
			cameraAttach.offset = offset;
			cameraAttach.rotationOffset = rotationOffset;
			//play the clip
			animationComponent.Play (animationClip);
			// Waits the clip's full length even if playback stops early.
			yield return new WaitForSeconds(animationComponent[animationClip].length);
		}
		//alert the stuff waiting for completion

		cameraAttach.rotationOffset = Vector3.zero;
		cameraAttach.offset = Vector3.zero;
		foreach(MonoBehaviour triggerScript in triggerOnEnd) {
			triggerScript.StartCoroutine(triggerOnEndMethod);
		}
		//revert
		if(revertOnEnd) {
			// Reverts after the triggers start. With debugSkip, previousAttachment is not captured
			// on that call.
			cameraAttach.attachTo = previousAttachment;
		}
		
	}
}
