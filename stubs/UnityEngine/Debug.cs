// Engine stand-in (Unity): the engine's log; prints to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Each Log call prints the text to the console, then raises Application.logMessageReceived on
	/// the caller's stack with the current stack trace; the draw calls do nothing.
	/// </summary>
	public static class Debug
	{
		public static bool developerConsoleVisible { get; set; }

		/// <summary>
		/// Always true here, whereas Unity gives false in a player that is not a development build.
		/// </summary>
		public static bool isDebugBuild
		{
			get { return true; }
		}

		static void Write(LogType aType, string aMessage, string aStackTrace)
		{
			Console.WriteLine(aMessage);
			Application.RaiseLog(aMessage, aStackTrace, aType);
		}

		static string Text(object aMessage)
		{
			return aMessage == null ? "Null" : aMessage.ToString();
		}

		public static void Log(object aMessage)
		{
			Write(LogType.Log, Text(aMessage), Environment.StackTrace);
		}

		public static void Log(object aMessage, Object aContext)
		{
			Write(LogType.Log, Text(aMessage), Environment.StackTrace);
		}

		public static void LogWarning(object aMessage)
		{
			Write(LogType.Warning, Text(aMessage), Environment.StackTrace);
		}

		public static void LogWarning(object aMessage, Object aContext)
		{
			Write(LogType.Warning, Text(aMessage), Environment.StackTrace);
		}

		public static void LogError(object aMessage)
		{
			Write(LogType.Error, Text(aMessage), Environment.StackTrace);
		}

		public static void LogError(object aMessage, Object aContext)
		{
			Write(LogType.Error, Text(aMessage), Environment.StackTrace);
		}

		public static void LogException(Exception aException)
		{
			Write(LogType.Exception, aException.GetType().Name + ": " + aException.Message, aException.StackTrace ?? Environment.StackTrace);
		}

		public static void LogException(Exception aException, Object aContext)
		{
			LogException(aException);
		}

		public static void DrawLine(Vector3 aStart, Vector3 aEnd)
		{
		}

		public static void DrawLine(Vector3 aStart, Vector3 aEnd, Color aColor)
		{
		}

		public static void DrawLine(Vector3 aStart, Vector3 aEnd, Color aColor, float aDuration)
		{
		}

		public static void DrawLine(Vector3 aStart, Vector3 aEnd, Color aColor, float aDuration, bool aDepthTest)
		{
		}

		public static void DrawRay(Vector3 aStart, Vector3 aDirection)
		{
		}

		public static void DrawRay(Vector3 aStart, Vector3 aDirection, Color aColor)
		{
		}

		public static void DrawRay(Vector3 aStart, Vector3 aDirection, Color aColor, float aDuration)
		{
		}

		public static void DrawRay(Vector3 aStart, Vector3 aDirection, Color aColor, float aDuration, bool aDepthTest)
		{
		}

		public static void Break()
		{
		}

		public static void ClearDeveloperConsole()
		{
		}
	}
}
