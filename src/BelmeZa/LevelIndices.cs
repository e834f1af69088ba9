namespace BelmeZa
{
	/// <summary>
	/// Position of each logging severity in a console window's per-level lists (counters, filters,
	/// icons), from the least to the most severe. LevelExtensions.ToLevelIndex maps log4net's
	/// levels onto it.
	/// </summary>
	public enum LevelIndices
	{
		Debug = 0,
		Info = 1,
		Warn = 2,
		Error = 3,
		Fatal = 4
	}
}
