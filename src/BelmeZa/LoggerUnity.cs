using BelmeZa.CommonInterface.Common;

namespace BelmeZa
{
	/// <summary>
	/// ILogger that writes straight to the engine console through a nameless UnityLogWrapper,
	/// without log4net.
	/// </summary>
	public class LoggerUnity : UnityLogWrapper, ILogger
	{
		public LoggerUnity() : base(null)
		{
		}

		/// <summary>
		/// Logs at debug level with the context.
		/// </summary>
		public void Log(object aMessage, UnityEngine.Object aContext)
		{
			Debug(aMessage, aContext);
		}
	}
}
