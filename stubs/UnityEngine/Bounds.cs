// Plain stand-in for the Unity engine: Bounds, an axis-aligned box.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		Vector3 ext;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; ext = size * 0.5f; }

		public Vector3 size { get { return ext * 2f; } set { ext = value * 0.5f; } }
		public Vector3 extents { get { return ext; } set { ext = value; } }
		/// <summary>
		/// In this stub min and max can only be read, unlike Unity's Bounds, which also lets you
		/// set them.
		/// </summary>
		public Vector3 min { get { return center - ext; } }
		public Vector3 max { get { return center + ext; } }

		public void SetMinMax(Vector3 min, Vector3 max) { ext = (max - min) * 0.5f; center = min + ext; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		public bool Intersects(Bounds b)
		{
			Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		/// <summary>The point of the box nearest to p (p itself when inside).</summary>
		public Vector3 ClosestPoint(Vector3 p) { return Vector3.Min(Vector3.Max(p, min), max); }

		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", center, ext); }
	}
}
