/*
 * Adapts a log4net ILog to the InternalLogWrapper contract by sending every call straight to the
 * ILogger behind it. The constructor resolves the ILog, falling back to the logger named "root"
 * when none is given, and pulls out its ILogger once. Each of the forty-five overrides then makes
 * a single Logger.Log call with a fixed Level, a message object and either an exception or null.
 * Format overloads build the final string with string.Format first. Unity context overloads wrap
 * the message and the object in a LogMessageWithContext before logging.
 */
using System;
using log4net;
using log4net.Core;

namespace BelmeZa
{
    public class DefaultLogWrapper: InternalLogWrapper
    {
        #region Constructor
        public DefaultLogWrapper(ILog aLog)
        {
            // A null argument falls back to the logger that LogManager returns for the name
            // "root".
            Log     = aLog ?? LogManager.GetLogger("root");
            // The cast requires the ILog to implement ILoggerWrapper, as log4net's own loggers do;
            // any other ILog makes this line throw InvalidCastException. Caching the ILogger here
            // means no log method repeats the cast.
            Logger  = ((ILoggerWrapper)Log).Logger;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Both properties are set only in the constructor; the log methods use only Logger, the
        /// ILogger behind Log.
        /// </summary>
        internal ILog Log { get; private set; }
        internal ILogger Logger { get; private set; }
        #endregion

        #region Log Methods (Debug, Info, Warn, Error, Fatal, Debug, Info, Warn, Error, Fatal)
        #region Log Methods (Debug, Info, Warn, Error, Fatal) without Exception
        /// <summary>
        /// Passed to every Logger.Log call as the stack boundary type: when log4net looks for the
        /// caller's location, it skips frames up to this type, so location info names the code that
        /// called the wrapper rather than the wrapper itself.
        /// </summary>
        private static Type mThisType = typeof(DefaultLogWrapper);

        /// <summary>
        /// The message object reaches log4net unchanged with a null exception, so log4net's
        /// renderers decide how a non-string message is shown.
        /// </summary>
        public override void Debug(object aMessage) { Logger.Log(mThisType, Level.Debug, aMessage, null); }
        /// <summary>
        /// The string is formatted here, before log4net checks whether Debug is enabled; a
        /// malformed or null aFormat makes string.Format throw inside this call.
        /// </summary>
        public override void DebugFormat(string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Debug, string.Format(aFormat, aArgs), null); }
        public override void DebugFormat(string aFormat, object aArg0) { Logger.Log(mThisType, Level.Debug, string.Format(aFormat, aArg0), null); }
        /// <summary>
        /// Example: DebugFormat("{0} of {1}", 3, 10) binds to this two-argument overload, and "3 of
        /// 10" is logged at Level.Debug.
        /// </summary>
        public override void DebugFormat(string aFormat, object aArg0, object aArg1) { Logger.Log(mThisType, Level.Debug, string.Format(aFormat, aArg0, aArg1), null); }
        public override void DebugFormat(string aFormat, object aArg0, object aArg1, object aArg2) { Logger.Log(mThisType, Level.Debug, string.Format(aFormat, aArg0, aArg1, aArg2), null); }
        /// <summary>
        /// The provider sets the culture used for formatting; with CultureInfo("de-DE"), the format
        /// "{0}" and 1.5 give "1,5".
        /// </summary>
        public override void DebugFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Debug, string.Format(aProvider, aFormat, aArgs), null); }

        /// <summary>
        /// Info, Warn, Error and Fatal repeat the Debug pattern; only the Level passed changes.
        /// </summary>
        public override void Info(object aMessage) { Logger.Log(mThisType, Level.Info, aMessage, null); }
        public override void InfoFormat(string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Info, string.Format(aFormat, aArgs), null); }
        public override void InfoFormat(string aFormat, object aArg0) { Logger.Log(mThisType, Level.Info, string.Format(aFormat, aArg0), null); }
        public override void InfoFormat(string aFormat, object aArg0, object aArg1) { Logger.Log(mThisType, Level.Info, string.Format(aFormat, aArg0, aArg1), null); }
        public override void InfoFormat(string aFormat, object aArg0, object aArg1, object aArg2) { Logger.Log(mThisType, Level.Info, string.Format(aFormat, aArg0, aArg1, aArg2), null); }
        public override void InfoFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Info, string.Format(aProvider, aFormat, aArgs), null); }

        public override void Warn(object aMessage) { Logger.Log(mThisType, Level.Warn, aMessage, null); }
        public override void WarnFormat(string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Warn, string.Format(aFormat, aArgs), null); }
        public override void WarnFormat(string aFormat, object aArg0) { Logger.Log(mThisType, Level.Warn, string.Format(aFormat, aArg0), null); }
        public override void WarnFormat(string aFormat, object aArg0, object aArg1) { Logger.Log(mThisType, Level.Warn, string.Format(aFormat, aArg0, aArg1), null); }
        public override void WarnFormat(string aFormat, object aArg0, object aArg1, object aArg2) { Logger.Log(mThisType, Level.Warn, string.Format(aFormat, aArg0, aArg1, aArg2), null); }
        public override void WarnFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Warn, string.Format(aProvider, aFormat, aArgs), null); }

        public override void Error(object aMessage) { Logger.Log(mThisType, Level.Error, aMessage, null); }
        public override void ErrorFormat(string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Error, string.Format(aFormat, aArgs), null); }
        public override void ErrorFormat(string aFormat, object aArg0) { Logger.Log(mThisType, Level.Error, string.Format(aFormat, aArg0), null); }
        public override void ErrorFormat(string aFormat, object aArg0, object aArg1) { Logger.Log(mThisType, Level.Error, string.Format(aFormat, aArg0, aArg1), null); }
        public override void ErrorFormat(string aFormat, object aArg0, object aArg1, object aArg2) { Logger.Log(mThisType, Level.Error, string.Format(aFormat, aArg0, aArg1, aArg2), null); }
        public override void ErrorFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Error, string.Format(aProvider, aFormat, aArgs), null); }

        public override void Fatal(object aMessage) { Logger.Log(mThisType, Level.Fatal, aMessage, null); }
        public override void FatalFormat(string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Fatal, string.Format(aFormat, aArgs), null); }
        public override void FatalFormat(string aFormat, object aArg0) { Logger.Log(mThisType, Level.Fatal, string.Format(aFormat, aArg0), null); }
        public override void FatalFormat(string aFormat, object aArg0, object aArg1) { Logger.Log(mThisType, Level.Fatal, string.Format(aFormat, aArg0, aArg1), null); }
        public override void FatalFormat(string aFormat, object aArg0, object aArg1, object aArg2) { Logger.Log(mThisType, Level.Fatal, string.Format(aFormat, aArg0, aArg1, aArg2), null); }
        public override void FatalFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs) { Logger.Log(mThisType, Level.Fatal, string.Format(aProvider, aFormat, aArgs), null); }
        #endregion

        #region Log Methods (Debug, Info, Warn, Error, Fatal) with Exception
        /// <summary>
        /// The exception goes to log4net as the event's own exception rather than into the message
        /// text, so appenders can render it separately.
        /// </summary>
        public override void Debug(object aMessage, Exception aException) { Logger.Log(mThisType, Level.Debug, aMessage, aException); }
        /// <summary>
        /// Message and Unity object are wrapped together into one LogMessageWithContext, which
        /// becomes the logged message object; code reading the context gets it from that object.
        /// </summary>
        public override void Debug(object aMessage, UnityEngine.Object context) { Logger.Log(mThisType, Level.Debug, new LogMessageWithContext(aMessage, context), null); }
        /// <summary>
        /// This form carries both the wrapped context and the exception.
        /// </summary>
        public override void Debug(object aMessage, UnityEngine.Object context, Exception aException) { Logger.Log(mThisType, Level.Debug, new LogMessageWithContext(aMessage, context), aException); }

        public override void Info(object aMessage, Exception aException) { Logger.Log(mThisType, Level.Info, aMessage, aException); }
        public override void Info(object aMessage, UnityEngine.Object context) { Logger.Log(mThisType, Level.Info, new LogMessageWithContext(aMessage, context), null); }
        public override void Info(object aMessage, UnityEngine.Object context, Exception aException) { Logger.Log(mThisType, Level.Info, new LogMessageWithContext(aMessage, context), aException); }

        public override void Warn(object aMessage, Exception aException) { Logger.Log(mThisType, Level.Warn, aMessage, aException); }
        public override void Warn(object aMessage, UnityEngine.Object context) { Logger.Log(mThisType, Level.Warn, new LogMessageWithContext(aMessage, context), null); }
        public override void Warn(object aMessage, UnityEngine.Object context, Exception aException) { Logger.Log(mThisType, Level.Warn, new LogMessageWithContext(aMessage, context), aException); }

        public override void Error(object aMessage, Exception aException) { Logger.Log(mThisType, Level.Error, aMessage, aException); }
        public override void Error(object aMessage, UnityEngine.Object context) { Logger.Log(mThisType, Level.Error, new LogMessageWithContext(aMessage, context), null); }
        public override void Error(object aMessage, UnityEngine.Object context, Exception aException) { Logger.Log(mThisType, Level.Error, new LogMessageWithContext(aMessage, context), aException); }

        public override void Fatal(object aMessage, Exception aException) { Logger.Log(mThisType, Level.Fatal, aMessage, aException); }
        public override void Fatal(object aMessage, UnityEngine.Object context) { Logger.Log(mThisType, Level.Fatal, new LogMessageWithContext(aMessage, context), null); }
        /// <summary>
        /// Fatal completes the same three variants as the other levels.
        /// </summary>
        public override void Fatal(object aMessage, UnityEngine.Object context, Exception aException) { Logger.Log(mThisType, Level.Fatal, new LogMessageWithContext(aMessage, context), aException); }
        #endregion
        #endregion
    }
}
