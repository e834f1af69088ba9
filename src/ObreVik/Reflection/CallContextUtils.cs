/*
 * Stores and reads named values in the remoting CallContext by forwarding to its static methods.
 */
using System.Runtime.Remoting.Messaging;

namespace ObreVik.Reflection
{
	public class CallContextUtils
	{
		public static object GetData(string aName)
		{
			return CallContext.GetData(aName);
		}

		public static void SetData(string aName, object aValue)
		{
			CallContext.SetData(aName, aValue);
		}
	}
}
