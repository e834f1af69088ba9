using System;

namespace BelmeZa
{
	/// <summary>
	/// Helpers for writing rendered log text to the engine console.
	/// </summary>
	public static class LogMessageUtils
	{
		#region Constants
		/// <summary>
		/// Longest text written to the engine console in one message; longer text is cut into
		/// several messages so that nothing is lost to the console's truncation.
		/// </summary>
		public const int MAX_MESSAGE_LENGTH = 15000;
		#endregion

		#region Public Functions
		/// <summary>
		/// Writes <paramref name="aText"/> through <paramref name="aLog"/> with
		/// <paramref name="aContext"/>: once when it fits in MAX_MESSAGE_LENGTH, otherwise in
		/// consecutive pieces, each cut after its last line break when it has one.
		/// </summary>
		public static void CropAndLog(string aText, Action<object, UnityEngine.Object> aLog, UnityEngine.Object aContext)
		{
			if (aText == null || aText.Length <= MAX_MESSAGE_LENGTH)
			{
				aLog(aText, aContext);
				return;
			}

			int lStart = 0;
			while (lStart < aText.Length)
			{
				int lLength = Math.Min(MAX_MESSAGE_LENGTH, aText.Length - lStart);
				if (lStart + lLength < aText.Length)
				{
					int lBreak = aText.LastIndexOf('\n', lStart + lLength - 1, lLength);
					if (lBreak > lStart)
					{
						lLength = lBreak + 1 - lStart;
					}
				}
				aLog(aText.Substring(lStart, lLength), aContext);
				lStart += lLength;
			}
		}
		#endregion
	}
}
