/*
 * Static helpers that return a copy of a Vector2, Vector3 or Vector4 with one component replaced
 * or offset, leaving the argument unchanged. For example, X of (1, 2, 3) with 5 gives (5, 2, 3).
 */
using UnityEngine;
namespace Vector
{
	public class Vector
	{
		#region Vector 2
		/// <summary>
		/// Vectors are structs, so the argument is a copy and the caller must assign the result
		/// back, as in pos = X(pos, 0).
		/// </summary>
		public static Vector2 X(Vector2 orig, float newX)
		{
			return new Vector2(newX, orig.y);
		}

		public static Vector2 Y(Vector2 orig, float newY)
		{
			return new Vector2(orig.x, newY);
		}
		#endregion Vector2

		#region Vector 3
		/// <summary>
		/// Z exists only for Vector3 and Vector4, since Vector2 has no z component.
		/// </summary>
		public static Vector3 X(Vector3 orig, float newX)
		{
			return new Vector3(newX, orig.y, orig.z);
		}

		public static Vector3 Y(Vector3 orig, float newY)
		{
			return new Vector3(orig.x, newY, orig.z);
		}

		public static Vector3 Z(Vector3 orig, float newZ)
		{
			return new Vector3(orig.x, orig.y, newZ);
		}
		#endregion Vector3

		#region Vector4
		/// <summary>
		/// The Vector4 versions keep the other three components, w included.
		/// </summary>
		public static Vector4 X(Vector4 orig, float newX)
		{
			return new Vector4(newX, orig.y, orig.z, orig.w);
		}

		public static Vector4 Y(Vector4 orig, float newY)
		{
			return new Vector4(orig.x, newY, orig.z, orig.w);
		}

		public static Vector4 Z(Vector4 orig, float newZ)
		{
			return new Vector4(orig.x, orig.y, newZ, orig.w);
		}

		public static Vector4 W(Vector4 orig, float newW)
		{
			return new Vector4(orig.x, orig.y, orig.z, newW);
		}
		#endregion Vector4
		#region VectorAddX
		/// <summary>
		/// These add to one component instead of replacing it: Ay of (1, 2) with 3 gives (1, 5).
		/// </summary>
		public static Vector2 Ax(Vector2 orig, float newX)
		{
			return new Vector2(orig.x + newX, orig.y);
		}

		public static Vector2 Ay(Vector2 orig, float newY)
		{
			return new Vector2(orig.x, orig.y + newY);
		}

		public static Vector3 Ax(Vector3 orig, float newX)
		{
			return new Vector3(orig.x + newX, orig.y, orig.z);
		}

		public static Vector3 Ay(Vector3 orig, float newY)
		{
			return new Vector3(orig.x, orig.y + newY, orig.z);
		}

		public static Vector3 Az(Vector3 orig, float newZ)
		{
			return new Vector3(orig.x, orig.y, orig.z + newZ);
		}

		public static Vector4 Ax(Vector4 orig, float newX)
		{
			return new Vector4(orig.x + newX, orig.y, orig.z, orig.w);
		}

		public static Vector4 Ay(Vector4 orig, float newY)
		{
			return new Vector4(orig.x, orig.y + newY, orig.z, orig.w);
		}

		public static Vector4 Az(Vector4 orig, float newZ)
		{
			return new Vector4(orig.x, orig.y, orig.z + newZ, orig.w);
		}

		/// <summary>
		/// Offsets only w and leaves x, y and z as they are.
		/// </summary>
		public static Vector4 Aw(Vector4 orig, float newW)
		{
			return new Vector4(orig.x, orig.y, orig.z, orig.w + newW);
		}
		#endregion Vector4
	}
}
