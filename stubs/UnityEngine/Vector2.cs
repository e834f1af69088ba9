// Engine stand-in (Unity): a 2D vector.
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float aX, float aY)
		{
			x = aX;
			y = aY;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public float magnitude
		{
			get { return (float)System.Math.Sqrt(x * x + y * y); }
		}

		public Vector2 normalized
		{
			get
			{
				float lLength = magnitude;
				return lLength > 1E-05f ? this / lLength : zero;
			}
		}

		public void Set(float aX, float aY)
		{
			x = aX;
			y = aY;
		}

		public static Vector2 operator /(Vector2 aVector, float aValue)
		{
			return new Vector2(aVector.x / aValue, aVector.y / aValue);
		}

		public static implicit operator Vector2(Vector3 aVector)
		{
			return new Vector2(aVector.x, aVector.y);
		}

		public static implicit operator Vector3(Vector2 aVector)
		{
			return new Vector3(aVector.x, aVector.y, 0f);
		}

		/// <summary>
		/// Equals compares exactly, and this stub has no == operator, unlike Unity's Vector2, whose
		/// == allows a small tolerance.
		/// </summary>
		public override bool Equals(object aOther)
		{
			return aOther is Vector2 && x.Equals(((Vector2)aOther).x) && y.Equals(((Vector2)aOther).y);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}
