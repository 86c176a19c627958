/*
 * Moves a projectile's visual base along a spline rebuilt every frame. The spline runs from a
 * stored origin to the target's current position, and its inner points are pushed by a random
 * vector drawn in ConfigureCurve. ConfigureCurve must run before Update so that origin and the
 * random offsets are set. progress grows by 1/duration each second: duration 0.5 covers the curve
 * in half a second.
 */
using UnityEngine;

public class ProjectileSwiftTrack : MonoBehaviour {

	public BezierSpline spline;
	public ProjectileController projectileController;
	public Transform testOrigin;
	public Transform testTarget;
	public Transform projectileBase;
	public float duration;
	public Vector3 randomizeVector = new Vector3(1000f,500f,500f);
	public bool lookForward;
	private float progress;
	private Vector3 randomizedVectors;
	private Vector3 origin;
	private Transform target;

	private void RandomizeVectors() {
		randomizedVectors = new Vector3(Random.Range(-randomizeVector.x, randomizeVector.x),
										Random.Range(-randomizeVector.y, randomizeVector.y),
										Random.Range(-randomizeVector.z, randomizeVector.z));
	}

	public void ConfigureCurve(Vector3 setOrigin, Transform setTarget) {
		progress = 0f;
		RandomizeVectors();
		target = setTarget;
		origin = setOrigin;
	}

	private void UpdateCurve() {
		Vector3 newEndPos = new Vector3();
		if(target == null) {
			// Without a target, the end point is 350 units ahead of this object along world z.
			newEndPos = new Vector3(0,0,350f) + transform.position;
		} else {
			newEndPos = target.position;
		}

		spline.SetControlPoint(0, origin);
		spline.SetControlPoint(spline.points.Length-1, newEndPos - transform.position);
		for(int i = 1; i < spline.points.Length-1; i++) {
			// Inner points lerp from the randomized origin toward the end. With 4 points, the
			// inner ones use 0.25 and 0.5, so the random offset fades across them.
			float percentage = (float)i / spline.points.Length;
			Vector3 splinePoints = (newEndPos - transform.position);
			Vector3 newPoints = new Vector3(Mathf.Lerp(origin.x + randomizedVectors.x, splinePoints.x, percentage),
											Mathf.Lerp(origin.y + randomizedVectors.y, splinePoints.y, percentage), 
											Mathf.Lerp(origin.z + randomizedVectors.z, splinePoints.z, percentage));
			spline.SetControlPoint(i, newPoints);
		}
	}

	void Update () {

		UpdateCurve();

		progress += Time.deltaTime / duration;
		// progress is held at 1, and EndLife is called on each Update that finds it past 1.
		if (progress > 1f) {
			progress = 1f;
			if(projectileController) {
				projectileController.EndLife();
			}
		}
		Vector3 pos = spline.GetPoint (progress);
		Vector3 relPos = pos - transform.position;
		projectileBase.localPosition = relPos;
		if(lookForward) {
			projectileBase.LookAt(pos + spline.GetDirection(progress));
		}
	}
}
