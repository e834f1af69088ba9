namespace BelmeZa {

	/// <summary>
	/// Values mirror log4net's level numbers so they can be compared with them; a higher value is
	/// more severe.
	/// </summary>
	public enum LevelValues {
		/// <summary>unset/undefined/unloaded</summary>
		Undefined = -1,
		/// <summary>care is required when using this level because it puts log4net in a mode where all logging is turned on.</summary>
		All = int.MinValue,
		/// <summary>A debug-level message. Appenders should log these only when in debug mode.</summary>
		Debug = 30000,
		/// <summary>An info level message. Appenders should always log these.</summary>
		Info = 40000,
		/// <summary>A warning. Appenders should always log these.</summary>
		Warn = 60000,
		/// <summary>An error.  Appenders should always log these.</summary>
		Error = 70000,
		/// <summary>A fatal error.  Appenders should always log these.</summary>
		Fatal = 110000,
		/// <summary>Care is required when using this level because it turns off all logging.</summary>
		Off = int.MaxValue
	}
}
