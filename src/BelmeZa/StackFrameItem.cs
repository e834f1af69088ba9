namespace BelmeZa
{
	/// <summary>
	/// One stack frame of a ConsolePlusEvent, kept as plain strings so that the console window
	/// can show it without log4net's types.
	/// </summary>
	public class StackFrameItem
	{
		public string ClassName { get; set; }
		/// <summary>
		/// Method name with its parameter list, e.g. "Update()".
		/// </summary>
		public string MethodName { get; set; }
		public string FileName { get; set; }
		public string LineNumber { get; set; }
	}
}
