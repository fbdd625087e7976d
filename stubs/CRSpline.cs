// Plain stand-in for the community Catmull-Rom spline (CRSpline): a smooth path through points.
using UnityEngine;

/// <summary>
/// Catmull-Rom curve through pts[1] .. pts[n-2]; the first and last points only shape its ends.
/// </summary>
public class CRSpline
{
	public Vector3[] pts;

	public CRSpline(params Vector3[] pts)
	{
		this.pts = pts;
	}

	/// <summary>The point at t (0..1): 0 is pts[1], 1 is pts[n-2].</summary>
	public Vector3 Interp(float t)
	{
		int sections = pts.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(t) * sections), sections - 1);
		float u = Mathf.Clamp01(t) * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}
