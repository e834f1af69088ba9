// Engine stand-in (Unity): a 4x4 transform matrix (row-major m<row><column>).
namespace UnityEngine
{
	/// <summary>
	/// Builds a 4x4 matrix from translation, rotation and scale; unlike Unity's Matrix4x4, it has
	/// no multiplication or point transforms.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
		}

		/// <summary>Translation, rotation and scale.</summary>
		public static Matrix4x4 TRS(Vector3 aPosition, Quaternion aRotation, Vector3 aScale)
		{
			float x = aRotation.x, y = aRotation.y, z = aRotation.z, w = aRotation.w;
			Matrix4x4 lMatrix = new Matrix4x4();
			lMatrix.m00 = (1f - 2f * (y * y + z * z)) * aScale.x;
			lMatrix.m01 = 2f * (x * y - z * w) * aScale.y;
			lMatrix.m02 = 2f * (x * z + y * w) * aScale.z;
			lMatrix.m10 = 2f * (x * y + z * w) * aScale.x;
			lMatrix.m11 = (1f - 2f * (x * x + z * z)) * aScale.y;
			lMatrix.m12 = 2f * (y * z - x * w) * aScale.z;
			lMatrix.m20 = 2f * (x * z - y * w) * aScale.x;
			lMatrix.m21 = 2f * (y * z + x * w) * aScale.y;
			lMatrix.m22 = (1f - 2f * (x * x + y * y)) * aScale.z;
			lMatrix.m03 = aPosition.x;
			lMatrix.m13 = aPosition.y;
			lMatrix.m23 = aPosition.z;
			lMatrix.m33 = 1f;
			return lMatrix;
		}
	}
}
