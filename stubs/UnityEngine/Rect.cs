// Engine stand-in (Unity): a 2D rectangle (x, y is its minimum corner).
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float aX, float aY, float aWidth, float aHeight)
		{
			x = aX;
			y = aY;
			width = aWidth;
			height = aHeight;
		}

		/// <summary>
		/// xMin, yMin, xMax, yMax and center are read-only here, while Unity's Rect also lets each
		/// of them be set.
		/// </summary>
		public float xMin
		{
			get { return x; }
		}

		public float yMin
		{
			get { return y; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public Vector2 center
		{
			get { return new Vector2(x + width / 2f, y + height / 2f); }
		}

		/// <summary>Minimum inclusive, maximum exclusive.</summary>
		public bool Contains(Vector2 aPoint)
		{
			return aPoint.x >= xMin && aPoint.x < xMax && aPoint.y >= yMin && aPoint.y < yMax;
		}

		public override bool Equals(object aOther)
		{
			if (!(aOther is Rect))
			{
				return false;
			}
			Rect lOther = (Rect)aOther;
			return x.Equals(lOther.x) && y.Equals(lOther.y) && width.Equals(lOther.width) && height.Equals(lOther.height);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
