using UnityEngine;

/// <summary>
/// Routes each touch: window buttons first, then HUD buttons, then the world move goal, then menu
/// drag scrolling.
/// </summary>
public class InputTouchLog : MonoBehaviour {
	
	//put in a singleton
	private static InputTouchLog cont;
	
	//check for window?
	[HideInInspector]
	public bool checkWindowRays;
		
	//touch
	Touch ctouch;
	
	//ray
	Ray ray;
	Ray hudRay;
	Ray windowRay;
	//hit
	RaycastHit hit;
    //last touch difference, used for scrolling
    Vector2 lastTouch;
    
	//set goal
	Vector3 setGoal;
    //leave touching
	bool waitForRelease;

    //check which camera we should use
	//debug
	public bool useTopCamera;
	
	//getters
	public static InputTouchLog Instance () {
		if(!cont){
			cont = FindObjectOfType(typeof (InputTouchLog)) as InputTouchLog;
			if(!cont)
				Debug.LogError ("No script found!");
		}
		return cont;
	}
		
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0) {
			foreach(Touch t in Input.touches) {
                //check the ray
				if(Camera.main) {
					ray = Camera.main.ScreenPointToRay(t.position);
				}
				//check for window raay
				if(checkWindowRays && HudWindowMenuGenerate.Instance().newCamera) {
					windowRay = HudWindowMenuGenerate.Instance().newCamera.camera.ScreenPointToRay(t.position);
				}
                //use hud camera, otherwise regular camera
                if(!useTopCamera && Global.hudCamera.enabled) {
                	hudRay = Global.hudCamera.ScreenPointToRay(t.position);
                } else if (useTopCamera || !Global.hudCamera.enabled) {
                	//use the top level camera
                	hudRay = Global.topCamera.ScreenPointToRay(t.position);
                }
				//check ray collision masks
			    if(checkWindowRays) {
			    	//if we're working on the window, make sure we're not hitting something else
			    	if((t.position.y > HudWindowMenuGenerate.Instance().topYScreenSpace && t.position.y < HudWindowMenuGenerate.Instance().bottomYScreenSpace) && t.phase == TouchPhase.Began && Physics.Raycast(windowRay, out hit, 4096)) {
			    		// Any collider hit here needs a HudButton, or this throws.
			    		hit.collider.GetComponent<HudButton>().StartCoroutine("Touched");
			    		waitForRelease = true;
			    		continue;
			    	}	
			    } 
                if(t.phase == TouchPhase.Began && Physics.Raycast(hudRay, out hit, 4096)) {
		        	Debug.Log("Touch down");
		        	hit.collider.GetComponent<HudButton>().StartCoroutine("Touched");		        	
		        	waitForRelease = true;
		        } else if (Camera.main && Global.playerActive && !waitForRelease) {
                    //set goal
                    setGoal = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
		        	Global.touchGoal = new Vector2(setGoal.x, setGoal.z + 32);
		        } else if (Global.inIntermission) {
                    //if touching while in menu, add to input velocitys
                    if(lastTouch == Vector2.zero) {
                        lastTouch = t.position;
                    } else {
                        MenuIntermissionController.Instance().AddInputVelocity(t.position - lastTouch);
                        lastTouch = t.position;
                    }
                }
			}
		} else {
            // Cleared only when no fingers remain. lastTouch is reset on a later frame with no
            // touches.
            if(waitForRelease && Input.touchCount == 0) {
                waitForRelease = false;
            } else if (lastTouch != Vector2.zero) {
                lastTouch = Vector2.zero;
            }
		}
	}
}
