// Engine stand-in (Unity): a 4D vector.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float aX, float aY, float aZ, float aW)
		{
			x = aX;
			y = aY;
			z = aZ;
			w = aW;
		}

		public static Vector4 zero
		{
			get { return new Vector4(0f, 0f, 0f, 0f); }
		}

		/// <summary>
		/// This stub has no == operator, unlike Unity's Vector4, whose == allows a small tolerance.
		/// </summary>
		public override bool Equals(object aOther)
		{
			if (!(aOther is Vector4))
			{
				return false;
			}
			Vector4 lOther = (Vector4)aOther;
			return x.Equals(lOther.x) && y.Equals(lOther.y) && z.Equals(lOther.z) && w.Equals(lOther.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
