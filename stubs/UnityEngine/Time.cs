// Engine stand-in (Unity): frame time; each frame advances by a fixed step of scaled time.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds of one frame (50 frames a second).</summary>
		internal const float FRAME_STEP = 0.02f;
		internal static double s_Time;
		internal static double s_UnscaledTime;
		static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime
		{
			get { return FRAME_STEP; }
		}

		public static float time
		{
			get { return (float)s_Time; }
		}

		public static int frameCount { get; private set; }

		/// <summary>Real seconds since start (a real clock).</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)s_Clock.Elapsed.TotalSeconds; }
		}

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FRAME_STEP * timeScale;
			s_Time += deltaTime;
			s_UnscaledTime += FRAME_STEP;
		}

		internal static void Clear()
		{
			frameCount = 0;
			s_Time = 0;
			s_UnscaledTime = 0;
			deltaTime = 0f;
			timeScale = 1f;
		}
	}
}
