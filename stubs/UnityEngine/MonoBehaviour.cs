// Engine stand-in (Unity): the base of the scripts; its messages are called by name by the frame loop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		/// <summary>Runs the routine at once up to its first yield, then steps it in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator aRoutine)
		{
			return Player.StartCoroutine(this, aRoutine);
		}

		/// <summary>Starts the IEnumerator method of this name (any visibility, no parameters).</summary>
		public Coroutine StartCoroutine(string aMethodName)
		{
			System.Reflection.MethodInfo lMethod = Player.FindMessage(GetType(), aMethodName);
			if (lMethod == null)
			{
				Debug.LogError("Coroutine '" + aMethodName + "' couldn't be started!", this);
				return null;
			}
			return StartCoroutine((IEnumerator)lMethod.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine aRoutine)
		{
			if (aRoutine != null)
			{
				aRoutine.m_Done = true;
			}
		}

		public void StopAllCoroutines()
		{
			Player.StopCoroutines(this);
		}

		/// <summary>Calls the method of this name after the delay (scaled time).</summary>
		public void Invoke(string aMethodName, float aTime)
		{
			Player.s_Invokes.Add(new Player.PendingInvoke { m_Target = this, m_Method = aMethodName, m_Time = Time.time + aTime });
		}
	}
}
