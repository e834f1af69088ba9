using System;

namespace BelmeZa
{
	/// <summary>
	/// One log entry as ConsolePlusAppender hands it to the console window through
	/// Log4NetListener: the fields of log4net's event the appender keeps, the laid out text, the
	/// engine object it concerns and its level's index.
	/// </summary>
	public class ConsolePlusEvent
	{
		public string LoggerName { get; set; }
		public string RenderedMessage { get; set; }
		/// <summary>
		/// The message after the appender's layout.
		/// </summary>
		public string LaidOutMessage { get; set; }
		public string ThreadName { get; set; }
		public DateTime TimeStamp { get; set; }
		/// <summary>
		/// Milliseconds since log4net started.
		/// </summary>
		public long TimeStamp_ms { get; set; }
		public Exception ExceptionObject { get; set; }
		public string UserName { get; set; }
		public string Domain { get; set; }
		public string Identity { get; set; }
		public UnityEngine.Object UnityContext { get; set; }
		public LevelIndices LevelIndex { get; set; }
		public LocationInfo LocationInformation { get; set; }
	}
}
