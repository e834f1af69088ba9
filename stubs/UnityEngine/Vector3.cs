// Engine stand-in (Unity): a 3D vector.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float aX, float aY, float aZ)
		{
			x = aX;
			y = aY;
			z = aZ;
		}

		public Vector3(float aX, float aY)
		{
			x = aX;
			y = aY;
			z = 0f;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public float magnitude
		{
			get { return (float)System.Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 aLeft, Vector3 aRight)
		{
			return new Vector3(aLeft.x + aRight.x, aLeft.y + aRight.y, aLeft.z + aRight.z);
		}

		public static Vector3 operator -(Vector3 aLeft, Vector3 aRight)
		{
			return new Vector3(aLeft.x - aRight.x, aLeft.y - aRight.y, aLeft.z - aRight.z);
		}

		public static bool operator ==(Vector3 aLeft, Vector3 aRight)
		{
			return (aLeft - aRight).magnitude < 1E-05f;
		}

		public static bool operator !=(Vector3 aLeft, Vector3 aRight)
		{
			return !(aLeft == aRight);
		}

		public override bool Equals(object aOther)
		{
			return aOther is Vector3 && x.Equals(((Vector3)aOther).x) && y.Equals(((Vector3)aOther).y) && z.Equals(((Vector3)aOther).z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
