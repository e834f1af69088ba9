// Engine stand-in (Unity UI): sends an event to the handlers of a GameObject.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Calls a handler interface on the enabled components of an object, or of the first object up
	/// its parents that has one.
	/// </summary>
	internal static class EventRouter
	{
		internal static bool Execute<T>(GameObject aTarget, System.Action<T> aCall) where T : class
		{
			List<T> lHandlers = GetHandlers<T>(aTarget);
			foreach (T lHandler in lHandlers)
			{
				aCall(lHandler);
			}
			return lHandlers.Count > 0;
		}

		internal static GameObject ExecuteHierarchy<T>(GameObject aTarget, System.Action<T> aCall) where T : class
		{
			for (Transform lCurrent = aTarget != null ? aTarget.transform : null; lCurrent != null; lCurrent = lCurrent.parent)
			{
				if (Execute(lCurrent.gameObject, aCall))
				{
					return lCurrent.gameObject;
				}
			}
			return null;
		}

		private static List<T> GetHandlers<T>(GameObject aTarget) where T : class
		{
			List<T> lHandlers = new List<T>();
			if (aTarget == null)
			{
				return lHandlers;
			}
			foreach (T lHandler in aTarget.GetComponents<T>())
			{
				Behaviour lBehaviour = lHandler as Behaviour;
				if (ReferenceEquals(lBehaviour, null) || lBehaviour.isActiveAndEnabled)
				{
					lHandlers.Add(lHandler);
				}
			}
			return lHandlers;
		}
	}
}
