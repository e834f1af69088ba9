namespace BelmeZa.CommonInterface.Common
{
	/// <summary>
	/// The logger a component keeps for its own messages (launchers, cheat manager). Log writes at
	/// debug level, like the global Debug.Log.
	/// </summary>
	public interface ILogger
	{
		void Log(object aMessage, UnityEngine.Object aContext);
		void Warn(object aMessage);
		void Error(object aMessage);
		void Error(object aMessage, UnityEngine.Object aContext);
	}
}
