namespace BelmeZa {

	public static class LogUtils {

		/// <summary>
		/// Stack frame lookup is not supported on all platforms (e.g. iOS), so no location is given.
		/// </summary>
		/// <returns>An empty string.</returns>
		/// <param name="aLoggerDeclaringTypeName">Logger type name.</param>
		public static string GetStackFrameLocation(string aLoggerDeclaringTypeName) {
			// Always returns an empty string whatever name is passed, so callers never get a
			// location.
			return string.Empty;
		}
	}
}
