// Engine stand-in (Unity): random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		/// <summary>0..1 inclusive.</summary>
		public static float value
		{
			get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float aMin, float aMax)
		{
			return aMin + (aMax - aMin) * value;
		}

		/// <summary>aMin inclusive, aMax exclusive.</summary>
		public static int Range(int aMin, int aMax)
		{
			return aMax <= aMin ? aMin : s_Random.Next(aMin, aMax);
		}
	}
}
