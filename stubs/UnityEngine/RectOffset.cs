// Engine stand-in (Unity): the padding/border/overflow of a GUI style.
namespace UnityEngine
{
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }

		public RectOffset()
		{
		}

		public RectOffset(int aLeft, int aRight, int aTop, int aBottom)
		{
			left = aLeft;
			right = aRight;
			top = aTop;
			bottom = aBottom;
		}

		public int horizontal
		{
			get { return left + right; }
		}

		public int vertical
		{
			get { return top + bottom; }
		}
	}
}
