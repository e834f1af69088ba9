// Engine stand-in (Unity): float maths.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float and int helpers that compute as Unity's Mathf does, with Lerp and LerpAngle clamping t
	/// to 0..1; Unity's Mathf has many more members, such as Sqrt and Sin.
	/// </summary>
	public static class Mathf
	{
		public static float Abs(float aValue) { return Math.Abs(aValue); }
		public static float Max(float aA, float aB) { return aA > aB ? aA : aB; }
		public static int Max(int aA, int aB) { return aA > aB ? aA : aB; }
		public static float Min(float aA, float aB) { return aA < aB ? aA : aB; }
		public static int Min(int aA, int aB) { return aA < aB ? aA : aB; }

		public static float Clamp(float aValue, float aMin, float aMax)
		{
			return aValue < aMin ? aMin : aValue > aMax ? aMax : aValue;
		}

		public static int Clamp(int aValue, int aMin, int aMax)
		{
			return aValue < aMin ? aMin : aValue > aMax ? aMax : aValue;
		}

		public static float Clamp01(float aValue)
		{
			return Clamp(aValue, 0f, 1f);
		}

		public static float Lerp(float aFrom, float aTo, float aT)
		{
			return aFrom + (aTo - aFrom) * Clamp01(aT);
		}

		/// <summary>Lerp along the shortest way round 360 degrees.</summary>
		public static float LerpAngle(float aFrom, float aTo, float aT)
		{
			float lDelta = Repeat(aTo - aFrom, 360f);
			if (lDelta > 180f)
			{
				lDelta -= 360f;
			}
			return aFrom + lDelta * Clamp01(aT);
		}

		public static float Repeat(float aValue, float aLength)
		{
			return Clamp(aValue - (float)Math.Floor(aValue / aLength) * aLength, 0f, aLength);
		}

		/// <summary>Halves round to even.</summary>
		public static float Round(float aValue) { return (float)Math.Round(aValue); }
		public static int RoundToInt(float aValue) { return (int)Math.Round(aValue); }
		public static int CeilToInt(float aValue) { return (int)Math.Ceiling(aValue); }
	}
}
