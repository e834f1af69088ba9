using System;
using System.Collections.Generic;

namespace BelmeZa
{
	/// <summary>
	/// Meeting point between the ConsolePlus appenders and a console window: appenders publish
	/// created loggers and logged entries, which are raised again as events for the window, and
	/// answer the window's request for the names of all loggers.
	/// </summary>
	public static class Log4NetListener
	{
		#region Events
		/// <summary>
		/// Asked by GetLoggerNames; each handler returns the logger names it knows.
		/// </summary>
		public static event Func<object, IList<string>> OnGetLoggerNames;

		/// <summary>
		/// Raised with the publisher and the name of each logger created.
		/// </summary>
		public static event Action<object, string> OnLoggerCreated;

		/// <summary>
		/// Raised with the publisher and each entry logged.
		/// </summary>
		public static event Action<object, ConsolePlusEvent> OnLoggingEvent;
		#endregion

		#region Public Functions
		/// <summary>
		/// The names returned by every OnGetLoggerNames handler, each name once, in the order met.
		/// </summary>
		public static IList<string> GetLoggerNames()
		{
			List<string> lNames = new List<string>();
			Func<object, IList<string>> lHandlers = OnGetLoggerNames;
			if (lHandlers != null)
			{
				foreach (Func<object, IList<string>> lHandler in lHandlers.GetInvocationList())
				{
					foreach (string lName in lHandler(null))
					{
						if (!lNames.Contains(lName))
						{
							lNames.Add(lName);
						}
					}
				}
			}
			return lNames;
		}

		public static void PublishLoggerCreationEvent(object aSender, string aLoggerName)
		{
			OnLoggerCreated?.Invoke(aSender, aLoggerName);
		}

		public static void PublishLoggingEvent(object aSender, ConsolePlusEvent aEvent)
		{
			OnLoggingEvent?.Invoke(aSender, aEvent);
		}
		#endregion
	}
}
