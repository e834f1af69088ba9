namespace BelmeZa
{
	/// <summary>
	/// Where a ConsolePlusEvent was logged from: the calling class, method, file and line, and the
	/// stack frames below it. A copy of log4net's location made of plain strings.
	/// </summary>
	public class LocationInfo
	{
		/// <summary>
		/// No location: every name is unset and there are no frames.
		/// </summary>
		public LocationInfo() : this(0)
		{
		}

		/// <summary>
		/// Room for <paramref name="aFrameCount"/> stack frames, to be filled by the caller.
		/// </summary>
		public LocationInfo(int aFrameCount)
		{
			StackFrames = new StackFrameItem[aFrameCount];
		}

		public string ClassName { get; set; }
		public string MethodName { get; set; }
		public string FileName { get; set; }
		public string LineNumber { get; set; }
		public StackFrameItem[] StackFrames { get; private set; }
	}
}
