using UnityEngine;

public class BezierSpline : MonoBehaviour {

	// local points, cubic segments sharing their end points
	public Vector3[] points;

	public Vector3 GetPoint (float t) {
		int i = SegmentStart(ref t);
		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	public Vector3 GetDirection (float t) {
		int i = SegmentStart(ref t);
		return (transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position).normalized;
	}

	public void SetControlPoint (int index, Vector3 point) {
		points[index] = point;
	}

	// first point of the segment t falls in, t made local to that segment
	int SegmentStart (ref float t) {
		if (t >= 1f) {
			t = 1f;
			return points.Length - 4;
		}

		t = Mathf.Clamp01(t) * ((points.Length - 1) / 3);
		int i = (int)t;
		t -= i;
		return i * 3;
	}
}
