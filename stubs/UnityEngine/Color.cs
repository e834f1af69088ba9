// Engine stand-in (Unity): an RGBA colour with float channels.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// RGBA colour with float channels; each named colour is built fresh on every read, equality
	/// compares the four floats exactly, and the hash goes through Vector4.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float aR, float aG, float aB, float aA)
		{
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}

		public Color(float aR, float aG, float aB) : this(aR, aG, aB, 1f)
		{
		}

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		public static Color operator *(Color aColor, float aValue)
		{
			return new Color(aColor.r * aValue, aColor.g * aValue, aColor.b * aValue, aColor.a * aValue);
		}

		public static implicit operator Vector4(Color aColor)
		{
			return new Vector4(aColor.r, aColor.g, aColor.b, aColor.a);
		}

		public override bool Equals(object aOther)
		{
			if (!(aOther is Color))
			{
				return false;
			}
			Color lOther = (Color)aOther;
			return r.Equals(lOther.r) && g.Equals(lOther.g) && b.Equals(lOther.b) && a.Equals(lOther.a);
		}

		public override int GetHashCode()
		{
			return ((Vector4)this).GetHashCode();
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
