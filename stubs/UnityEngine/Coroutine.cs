// Engine stand-in (Unity): what a coroutine may yield, and the running coroutine itself.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>A running routine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal object m_Current;
		internal double m_WaitUntil;
		internal int m_StepFrame;
	}

	/// <summary>Waits the given seconds of scaled time; one instance may be yielded again.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float aSeconds)
		{
			m_Seconds = aSeconds;
		}
	}

	/// <summary>Waits the given seconds of unscaled time (frames at their unscaled step).</summary>
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSecondsRealtime(float aSeconds)
		{
			m_Seconds = aSeconds;
		}
	}

	/// <summary>Yielding it waits until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Yielding it waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
}
