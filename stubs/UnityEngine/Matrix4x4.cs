// Plain stand-in for the Unity engine: Matrix4x4, a transform matrix (only built, for GL.MultMatrix).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		/// <summary>Translation, then rotation, then scale, as one matrix (columns are the scaled axes).</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 x = q * Vector3.right * s.x, y = q * Vector3.up * s.y, z = q * Vector3.forward * s.z;
			return new Matrix4x4
			{
				m00 = x.x, m01 = y.x, m02 = z.x, m03 = pos.x,
				m10 = x.y, m11 = y.y, m12 = z.y, m13 = pos.y,
				m20 = x.z, m21 = y.z, m22 = z.z, m23 = pos.z,
				m33 = 1f
			};
		}
	}
}
