/*
 * Each physics step, projects the original parent's position through the glide camera to a screen
 * point, casts that point through the main camera and moves this detached object to where the ray
 * meets y = 0. The collider is off while the point lies outside the main camera's pixel area.
 */
using UnityEngine;

public class ColliderFromGlideToWorld : MonoBehaviour {
	
	public Camera testCamGlide;
	
	public Transform origin;
	
	public bool copyOriginEuler = false;
	
	private Transform cachedTransform;
	
	
	// Use this for initialization
	void Start () {
		
		cachedTransform = transform;
		// The parent read here replaces any origin set in the inspector, and detaching lets this
		// object be placed in world space on its own.
		origin = cachedTransform.parent;
		cachedTransform.parent = null;
	}
	
	
	private void FixedUpdate() {
	
		if (testCamGlide == null)
			testCamGlide = GameObject.FindGameObjectWithTag("GlideCamera").GetComponent<Camera>();
		
		Vector3 rayStart = testCamGlide.WorldToScreenPoint(origin.position);
		
		if (CheckBounds(rayStart)) {
			if (!collider.enabled)
				collider.enabled = true;
			Ray ray = Camera.main.ScreenPointToRay(rayStart);
		
			// Ray parameter t = origin.y / direction.y; e.g. origin y 10 and direction y -0.5 give
			// t = -20, and origin + 20·direction lands at y 0.
			cachedTransform.position = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
			
			if (copyOriginEuler)
				cachedTransform.eulerAngles = origin.eulerAngles;
		} else {
			if (collider.enabled)
				collider.enabled = false;;
		}
	}

	bool CheckBounds(Vector3 ray) {
		if (ray.x > Camera.main.pixelWidth || ray.y > Camera.main.pixelHeight || ray.x < 0 || ray.y < 0)
			return false;
		return true;
	}
	
	
}
