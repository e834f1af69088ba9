// Engine stand-in (Unity): an RGBA colour with byte channels.
namespace UnityEngine
{
	/// <summary>
	/// Byte-channel colour; from Color, each channel is clamped to 0..1 and rounded, so 0.5 gives
	/// 128, while Lerp drops the fractional part.
	/// </summary>
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte aR, byte aG, byte aB, byte aA)
		{
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}

		static byte ToByte(float aValue)
		{
			return (byte)System.Math.Round(Mathf.Clamp01(aValue) * 255f);
		}

		/// <summary>Each channel clamped to 0..1 and rounded ×255.</summary>
		public static implicit operator Color32(Color aColor)
		{
			return new Color32(ToByte(aColor.r), ToByte(aColor.g), ToByte(aColor.b), ToByte(aColor.a));
		}

		public static implicit operator Color(Color32 aColor)
		{
			return new Color(aColor.r / 255f, aColor.g / 255f, aColor.b / 255f, aColor.a / 255f);
		}

		public static Color32 Lerp(Color32 aFrom, Color32 aTo, float aT)
		{
			aT = Mathf.Clamp01(aT);
			return new Color32(
				(byte)(aFrom.r + (aTo.r - aFrom.r) * aT),
				(byte)(aFrom.g + (aTo.g - aFrom.g) * aT),
				(byte)(aFrom.b + (aTo.b - aFrom.b) * aT),
				(byte)(aFrom.a + (aTo.a - aFrom.a) * aT));
		}

		public override string ToString()
		{
			return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}
}
