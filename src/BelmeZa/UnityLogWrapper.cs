/*
 * Forwards log calls for one named logger to the Unity console, turning each call into a single
 * string before handing it to UnityEngine.Debug. Every method builds its text from the same
 * pieces: a level tag, the logger name, a location from LogUtils.GetStackFrameLocation, the
 * message, and an exception where one is given. Debug and Info go to Debug.Log, Warn to
 * Debug.LogWarning, and Error and Fatal both go to Debug.LogError. The Format overloads format the
 * caller's message first. The context overloads wrap the message in LogMessageWithContext and also
 * pass the context object to Unity.
 */
namespace BelmeZa {

    public class UnityLogWrapper : InternalLogWrapper {

		/// <summary>
		/// The level tag is left-aligned and padded to five characters, so WARN and INFO gain a
		/// trailing space while DEBUG, ERROR and FATAL fill the width exactly. The bracketed slot
		/// holds the location, which GetStackFrameLocation returns as an empty string, so it prints
		/// as []. Example: Info("Loaded") on a logger named Net gives "INFO  Net [] Loaded", with
		/// two spaces after INFO.
		/// </summary>
		private const string MESSAGE_LAYOUT = "{0,-5} {1} [{2}] {3}";
		/// <summary>
		/// This layout puts the exception on its own line, formatted through its ToString, so its
		/// type, message and stack trace follow the message. A null exception formats as empty, and
		/// the text then ends in a newline.
		/// </summary>
		private const string MESSAGE_LAYOUT_WITH_EXCEPTION = "{0,-5} {1} [{2}] {3}\n{4}";

		/// <summary>
		/// Set once by the static constructor. Only its Name is used, cached in mDeclaringTypeName
		/// so each call passes the string without looking it up again.
		/// </summary>
		private static readonly System.Type DECLARING_TYPE;
		private static readonly string mDeclaringTypeName;

		/// <summary>
		/// Fixed at construction and printed in every entry; a null name formats as an empty field
		/// rather than failing.
		/// </summary>
		private readonly string m_LoggerName;

		static UnityLogWrapper() {
			DECLARING_TYPE = typeof(UnityLogWrapper);
			mDeclaringTypeName = DECLARING_TYPE.Name;
		}

		public UnityLogWrapper(string aName) {
			m_LoggerName = aName;
		}

		#region debug related methods
		/// <summary>
		/// The message goes in as a format argument, not as the format, so braces inside it print
		/// literally, and a null message prints as an empty field.
		/// </summary>
		public override void Debug(object aMessage) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage));
		}

		public override void Debug(object aMessage, System.Exception aException) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage, aException));
		}

		/// <summary>
		/// The caller's format is applied first, and the finished string fills the message slot, so
		/// its braces are never parsed a second time. A null args array, or a placeholder index
		/// beyond the supplied arguments, makes string.Format throw, and nothing is logged.
		/// </summary>
		public override void DebugFormat(string aFormat, params object[] aArgs) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArgs)));
		}

		/// <summary>
		/// Same flow as the params overload, with the single argument handed straight to
		/// string.Format.
		/// </summary>
		public override void DebugFormat(string aFormat, object aArg0) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0)));
		}

		public override void DebugFormat(string aFormat, object aArg0, object aArg1) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1)));
		}

		public override void DebugFormat(string aFormat, object aArg0, object aArg1, object aArg2) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1, aArg2)));
		}

		/// <summary>
		/// The provider governs only the caller's message; the outer layout is formatted with the
		/// current culture.
		/// </summary>
		public override void DebugFormat(System.IFormatProvider aProvider, string aFormat, params object[] aArgs) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aProvider, aFormat, aArgs)));
		}

		// Unity specific
		public override void Debug(object aMessage, UnityEngine.Object context) {
			// The context object is passed to Unity's context argument, so clicking the console
			// entry selects it; the wrapper's ToString supplies the message text.
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context)), context);
		}

		// Unity specific
		public override void Debug(object aMessage, UnityEngine.Object context, System.Exception aException) {
			// The wrapper's ToString calls Message.ToString directly, so a null message throws
			// NullReferenceException here, unlike the overloads without a context. The context
			// itself is passed to Unity unchanged, even when it is null.
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "DEBUG", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context), aException), context);
		}
		#endregion

		#region info related methods
		/// <summary>
		/// Info differs from Debug only in its tag; Unity sees both as plain log messages from
		/// Debug.Log.
		/// </summary>
		public override void Info(object aMessage) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage));
		}

		public override void Info(object aMessage, System.Exception aException) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage, aException));
		}

		public override void InfoFormat(string aFormat, params object[] aArgs) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArgs)));
		}

		public override void InfoFormat(string aFormat, object aArg0) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0)));
		}

		public override void InfoFormat(string aFormat, object aArg0, object aArg1) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1)));
		}

		/// <summary>
		/// A format that names {3} or higher throws FormatException before Unity is called.
		/// </summary>
		public override void InfoFormat(string aFormat, object aArg0, object aArg1, object aArg2) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1, aArg2)));
		}

		/// <summary>
		/// As with DebugFormat, aProvider applies to the inner message only.
		/// </summary>
		public override void InfoFormat(System.IFormatProvider aProvider, string aFormat, params object[] aArgs) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aProvider, aFormat, aArgs)));
		}

		// Unity specific
		public override void Info(object aMessage, UnityEngine.Object context) {
			// The text matches Info(aMessage) except that the message goes through the wrapper's
			// ToString.
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context)), context);
		}

		// Unity specific
		public override void Info(object aMessage, UnityEngine.Object context, System.Exception aException) {
			UnityEngine.Debug.Log(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "INFO", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context), aException), context);
		}
		#endregion

		#region warn related methods
		/// <summary>
		/// Warn is the only level mapped to Debug.LogWarning, so its entries appear as Unity
		/// warnings.
		/// </summary>
		public override void Warn(object aMessage) {
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage));
		}

		public override void Warn(object aMessage, System.Exception aException) {
			// The exception follows on the next line, as it does for the other levels.
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage, aException));
		}

		public override void WarnFormat(string aFormat, params object[] aArgs) {
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArgs)));
		}

		public override void WarnFormat(string aFormat, object aArg0) {
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0)));
		}

		public override void WarnFormat(string aFormat, object aArg0, object aArg1) {
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1)));
		}

		public override void WarnFormat(string aFormat, object aArg0, object aArg1, object aArg2) {
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1, aArg2)));
		}

		public override void WarnFormat(System.IFormatProvider aProvider, string aFormat, params object[] aArgs) {
			// The provider affects only the caller's message; the WARN line itself uses the
			// current culture.
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aProvider, aFormat, aArgs)));
		}

		// Unity specific
		public override void Warn(object aMessage, UnityEngine.Object context) {
			// Context variants wrap the message, so a null aMessage throws here, while Warn(null)
			// prints an empty field.
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context)), context);
		}

		// Unity specific
		public override void Warn(object aMessage, UnityEngine.Object context, System.Exception aException) {
			// The exception reaches Unity only as text inside the message string.
			UnityEngine.Debug.LogWarning(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "WARN", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context), aException), context);
		}
		#endregion

		#region error related methods
		/// <summary>
		/// Error and Fatal both map to Debug.LogError, so the ERROR or FATAL tag is the only
		/// difference in the console.
		/// </summary>
		public override void Error(object aMessage) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage));
		}

		public override void Error(object aMessage, System.Exception aException) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage, aException));
		}

		public override void ErrorFormat(string aFormat, params object[] aArgs) {
			// A formatting failure in the caller's message comes out as an exception from this
			// call, not as a log entry.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArgs)));
		}

		public override void ErrorFormat(string aFormat, object aArg0) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0)));
		}

		public override void ErrorFormat(string aFormat, object aArg0, object aArg1) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1)));
		}

		public override void ErrorFormat(string aFormat, object aArg0, object aArg1, object aArg2) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1, aArg2)));
		}

		public override void ErrorFormat(System.IFormatProvider aProvider, string aFormat, params object[] aArgs) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aProvider, aFormat, aArgs)));
		}

		// Unity specific
		public override void Error(object aMessage, UnityEngine.Object context) {
			// Same text as Error(aMessage), with the context passed on to Debug.LogError.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context)), context);
		}

		// Unity specific
		public override void Error(object aMessage, UnityEngine.Object context, System.Exception aException) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "ERROR", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context), aException), context);
		}
		#endregion

		#region fatal related methods
		// http://unity3d.com/support/documentation/ScriptReference/Debug.LogError.html
		// It includes stack trace, which can be clicked and will jump to source file line.
		// If you want to print simple error message, use Debug.LogErrorFormat("message").
		// If you want to indicate which object has caused this error message to appear, pass it as the second argument.
		public override void Fatal(object aMessage) {
			// FATAL takes the same Debug.LogError path as ERROR, and nothing else happens, so
			// execution continues after the call returns.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage));
		}

		public override void Fatal(object aMessage, System.Exception aException) {
			// The exception text goes on the line below the message.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), aMessage, aException));
		}

		public override void FatalFormat(string aFormat, params object[] aArgs) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArgs)));
		}

		public override void FatalFormat(string aFormat, object aArg0) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0)));
		}

		public override void FatalFormat(string aFormat, object aArg0, object aArg1) {
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1)));
		}

		public override void FatalFormat(string aFormat, object aArg0, object aArg1, object aArg2) {
			// Null arguments format as empty fields rather than throwing.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aFormat, aArg0, aArg1, aArg2)));
		}

		public override void FatalFormat(System.IFormatProvider aProvider, string aFormat, params object[] aArgs) {
			// aProvider applies to the caller's format only.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), string.Format(aProvider, aFormat, aArgs)));
		}

		// Unity specific
		public override void Fatal(object aMessage, UnityEngine.Object context) {
			// A null aMessage throws inside the wrapper's ToString, while a null context is passed
			// through.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context)), context);
		}

		// Unity specific
		public override void Fatal(object aMessage, UnityEngine.Object context, System.Exception aException) {
			// Logs the message followed by the exception on a new line, as an error, with the
			// context object attached.
			UnityEngine.Debug.LogError(string.Format(MESSAGE_LAYOUT_WITH_EXCEPTION, "FATAL", m_LoggerName, LogUtils.GetStackFrameLocation(mDeclaringTypeName), new LogMessageWithContext(aMessage, context), aException), context);
		}
		#endregion
	}
}
