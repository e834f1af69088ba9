using BelmeZa.CommonInterface.Common;

namespace BelmeZa
{
	/// <summary>
	/// ILogger over log4net: a DefaultLogWrapper on the logger of the given name, in the repository
	/// the global Debug configures.
	/// </summary>
	public class LoggerIgloo : DefaultLogWrapper, ILogger
	{
		/// <summary>
		/// The logger is fetched through the global Debug, so its first-use setup is applied before
		/// this logger writes anything.
		/// </summary>
		public LoggerIgloo(string aName) : base(global::Debug.GetLogger(aName).Log)
		{
		}

		/// <summary>
		/// Logs at debug level with the context. This type is the stack boundary, so the location
		/// is the caller of Log.
		/// </summary>
		public new void Log(object aMessage, UnityEngine.Object aContext)
		{
			Logger.Log(typeof(LoggerIgloo), log4net.Core.Level.Debug, new LogMessageWithContext(aMessage, aContext), null);
		}
	}
}
