/*
 * Wraps a log4net ILog so code can log at five severities, optionally with a Unity object as
 * context, and so calls below a chosen severity are stripped at compile time. Every logging method
 * funnels into ILogger.Log with the shared boundary type, a Level, a message object and an
 * optional exception. Which calls stay in a build depends on the LOG_ symbols defined where the
 * calling code is compiled. Whether a remaining call produces output is decided at runtime by
 * log4net's configuration, which the IsXxxEnabled properties report. The constructor is the only
 * place mLog and mLogger are set, and every other member reads one of them.
 */
using System;

using UnityEngine;

using log4net;
using log4net.Appender;
using log4net.Core;

using BelmeZa.Extension.Dotnet;

namespace BelmeZa
{
    /// <summary>
    /// An instance holds only the two references taken from one ILog plus the boundary type, so
    /// changing CallerStackBoundaryDeclaringType affects every later call made through that
    /// instance, whoever makes it.
    /// </summary>
    public class LogWrapper
    {
        private ILog mLog;
        /// <summary>
        /// The logger underneath mLog. Each logging method writes through it because ILogger.Log
        /// takes a boundary type as its first argument, and the Debug, Info and other methods on
        /// ILog give no way to pass one.
        /// </summary>
        private ILogger mLogger;
        
        /// <summary>
        /// log4net uses this type to find the calling frame for location information, which is the
        /// frame just above the calls into this type. The default typeof(LogWrapper) reports the
        /// code that called the wrapper. If another class forwards its calls into this wrapper, set
        /// this to that class so the location skips past it to its own caller.
        /// </summary>
        public Type CallerStackBoundaryDeclaringType
        {
            get
            {
                return mCallerStackBoundaryDeclaringType;
            }
            
            set
            {
                mCallerStackBoundaryDeclaringType = value;
            }
        }
        
        /// <summary>
        /// Gives code in the same assembly the wrapped ILog, the same instance the IsXxxEnabled
        /// properties query.
        /// </summary>
        internal ILog Log
        {
            get
            {
                return mLog;
            }
        }
        
        /// <summary>
        /// Gives code in the same assembly the ILogger that every logging method writes to; both
        /// properties are fixed at construction.
        /// </summary>
        internal ILogger Logger
        {
            get
            {
                return mLogger;
            }
        }
        
        //当前StackBoundaryDeclaringType
		private Type mCallerStackBoundaryDeclaringType = typeof(LogWrapper);

		/// <summary>
		/// Private because it sets neither mLog nor mLogger; an instance built through it would
		/// throw NullReferenceException on its first logging call or property read.
		/// </summary>
		private LogWrapper() {}

        /// <summary>
        /// The field initializer for mCallerStackBoundaryDeclaringType runs before this body. So
        /// for a null aLog, the fallback is the logger named "root" in the repository for the
        /// assembly that GetAssemblyExt returns for typeof(LogWrapper). Setting the property later
        /// does not change which logger was picked.
        /// </summary>
        public LogWrapper(ILog aLog)
        {
            mLog = aLog ?? LogManager.GetLogger(mCallerStackBoundaryDeclaringType.GetAssemblyExt(), "root");
            // In log4net, ILog extends ILoggerWrapper, so the cast holds for any ILog and yields
            // the ILogger that mLog itself wraps; mLog and mLogger therefore name the same logger.
            mLogger = ((ILoggerWrapper)mLog).Logger;
        }

        #region Debug
        /// <summary>
        /// Calls to this method, including the evaluation of their arguments, are removed from
        /// calling code compiled without LOG_ALL or LOG_DEBUG. Each severity lists its own symbol
        /// plus those of every lower severity, so a build defining only LOG_WARN keeps Warn, Error
        /// and Fatal calls and drops Debug and Info calls. A null exception argument means none is
        /// attached to the event.
        /// </summary>
        [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
        public void Debug(object aMessage)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, aMessage, null);
		}

        /// <summary>
        /// aException is attached to the event as its exception, kept apart from aMessage rather
        /// than merged into the text.
        /// </summary>
        [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void Debug(object aMessage, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, aMessage, aException);
		}

        /// <summary>
        /// string.Format runs before log4net checks the level, so the formatting cost is paid even
        /// when Debug is disabled at runtime; test IsDebugEnabled first when the arguments are
        /// costly. A null aFormat or aArgs, or a placeholder index past the last argument, makes
        /// string.Format throw in the caller.
        /// </summary>
        [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void DebugFormat(string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, string.Format(aFormat, aArgs), null);
		}

        /// <summary>
        /// The one-, two- and three-argument overloads let callers pass values without a params
        /// array being allocated at the call site.
        /// </summary>
        [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void DebugFormat(string aFormat, object aArg0)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, string.Format(aFormat,aArg0), null);
		}

        /// <summary>
        /// DebugFormat("{0}/{1}", 3, 10) binds to this overload and logs the string "3/10". A "{2}"
        /// in aFormat would throw FormatException, since only indices 0 and 1 exist.
        /// </summary>
        [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void DebugFormat(string aFormat, object aArg0, object aArg1)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, string.Format(aFormat,aArg0,aArg1),  null);
		}

        [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void DebugFormat(string aFormat, object aArg0, object aArg1, object aArg2)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, string.Format(aFormat,aArg0,aArg1,aArg2), null);
		}
		
		/// <summary>
		/// Formatting follows aProvider's rules instead of the current culture. With
		/// CultureInfo.InvariantCulture, the value 1.5 is written as "1.5" even where the current
		/// culture uses a comma as the decimal separator.
		/// </summary>
		[System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void DebugFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, string.Format(aProvider,aFormat,aArgs), null);
		}
        
        #endregion
		
		#region LogOnApp
		/// <summary>
		/// aMessage and aContext are combined into one LogMessageWithContext, which becomes the
		/// event's message object, so appenders receive that wrapper rather than aMessage itself.
		/// These overloads use the same compile symbols as Debug.
		/// </summary>
		[System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void Debug(object aMessage, UnityEngine.Object aContext)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, new LogMessageWithContext(aMessage, aContext), null);
		}
		
		[System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG")]
		public void Debug(object aMessage, UnityEngine.Object aContext, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Debug, new LogMessageWithContext(aMessage, aContext), aException);
		}
		#endregion

        #region Information
       /// <summary>
       /// Info calls are kept under LOG_ALL, LOG_DEBUG or LOG_INFO. So any build that keeps Debug
       /// calls also keeps Info calls, and a build defining only LOG_INFO drops Debug but keeps
       /// Info and every severity above it.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
        public void Info(object aMessage)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, aMessage, null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void Info(object aMessage, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, aMessage, aException);
		}

       /// <summary>
       /// The same formatting rules as DebugFormat hold: the message string is built before the
       /// Info level is checked, and a bad format throws in the caller.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void InfoFormat(string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, string.Format(aFormat, aArgs), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void InfoFormat(string aFormat, object aArg0)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, string.Format(aFormat,aArg0), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void InfoFormat(string aFormat, object aArg0, object aArg1)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, string.Format(aFormat,aArg0,aArg1),  null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void InfoFormat(string aFormat, object aArg0, object aArg1, object aArg2)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, string.Format(aFormat,aArg0,aArg1,aArg2), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void InfoFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, string.Format(aProvider,aFormat,aArgs), null);
		}
        #endregion

        #region LogOnApp
       /// <summary>
       /// The context overloads carry exactly the Info symbols, so the context variant of a call
       /// disappears from a build together with the plain one.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void Info(object aMessage, UnityEngine.Object aContext)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, new LogMessageWithContext(aMessage, aContext), null);
		}
		
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO")]
		public void Info(object aMessage, UnityEngine.Object aContext, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Info, new LogMessageWithContext(aMessage, aContext), aException);
		}
        #endregion

        #region Warn
       /// <summary>
       /// Warn calls are kept under LOG_WARN or any symbol that enables a lower severity; a build
       /// defining only LOG_ERROR or LOG_FATAL drops them.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
        public void Warn(object aMessage)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, aMessage, null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void Warn(object aMessage, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, aMessage, aException);
		}

       /// <summary>
       /// Formatting happens before the Warn level is checked, so a disabled warning still costs a
       /// string.Format call in builds that keep these calls.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void WarnFormat(string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, string.Format(aFormat,aArgs), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void WarnFormat(string aFormat, object aArg0)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, string.Format(aFormat,aArg0), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void WarnFormat(string aFormat, object aArg0, object aArg1)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, string.Format(aFormat,aArg0,aArg1),  null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void WarnFormat(string aFormat, object aArg0, object aArg1, object aArg2)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, string.Format(aFormat,aArg0,aArg1,aArg2), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void WarnFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, string.Format(aProvider,aFormat,aArgs), null);
		}
        #endregion
        
        #region LogOnApp
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
         public void Warn(object aMessage, UnityEngine.Object aContext)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, new LogMessageWithContext(aMessage, aContext), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN")]
		public void Warn(object aMessage, UnityEngine.Object aContext, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Warn, new LogMessageWithContext(aMessage, aContext), aException);
		}
        #endregion

        #region Error
       /// <summary>
       /// Error calls are dropped only when none of LOG_ALL, LOG_DEBUG, LOG_INFO, LOG_WARN or
       /// LOG_ERROR is defined, for example in a build defining only LOG_FATAL.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
         public void Error(object aMessage)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, aMessage, null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void Error(object aMessage, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, aMessage, aException);
		}

       /// <summary>
       /// As with the other Format methods, the string is built before the Error level is checked.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void ErrorFormat(string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, string.Format(aFormat,aArgs), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void ErrorFormat(string aFormat, object aArg0)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, string.Format(aFormat,aArg0), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void ErrorFormat(string aFormat, object aArg0, object aArg1)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, string.Format(aFormat,aArg0,aArg1),  null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void ErrorFormat(string aFormat, object aArg0, object aArg1, object aArg2)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, string.Format(aFormat,aArg0,aArg1,aArg2), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void ErrorFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, string.Format(aProvider,aFormat,aArgs), null);
		}
        #endregion
        
        #region LogOnApp
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
         public void Error(object aMessage, UnityEngine.Object aContext)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, new LogMessageWithContext(aMessage, aContext), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR")]
		public void Error(object aMessage, UnityEngine.Object aContext, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Error, new LogMessageWithContext(aMessage, aContext), aException);
		}
        #endregion

        #region Fatal
       /// <summary>
       /// Fatal lists all six symbols. It is the only severity whose calls remain when LOG_FATAL is
       /// the sole symbol defined, and its calls vanish only when none of the six is defined.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
         public void Fatal(object aMessage)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, aMessage, null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void Fatal(object aMessage, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, aMessage, aException);
		}

       /// <summary>
       /// Formatting happens before the Fatal level is checked, and a bad format throws here in the
       /// caller rather than being logged.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void FatalFormat(string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, string.Format(aFormat,aArgs), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void FatalFormat(string aFormat, object aArg0)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, string.Format(aFormat,aArg0), null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void FatalFormat(string aFormat, object aArg0, object aArg1)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, string.Format(aFormat,aArg0,aArg1),  null);
		}

       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void FatalFormat(string aFormat, object aArg0, object aArg1, object aArg2)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, string.Format(aFormat,aArg0,aArg1,aArg2), null);
		}
		
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void FatalFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, string.Format(aProvider,aFormat,aArgs), null);
		}
        #endregion
        
        #region LogOnApp
       /// <summary>
       /// The context is wrapped with the message exactly as in the Debug context overloads; only
       /// the Level differs.
       /// </summary>
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
        public void Fatal(object aMessage, UnityEngine.Object aContext)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, new LogMessageWithContext(aMessage, aContext), null);
		}
		
       [System.Diagnostics.Conditional("LOG_ALL"), System.Diagnostics.Conditional("LOG_DEBUG"), System.Diagnostics.Conditional("LOG_INFO"), System.Diagnostics.Conditional("LOG_WARN"), System.Diagnostics.Conditional("LOG_ERROR"), System.Diagnostics.Conditional("LOG_FATAL")]
		public void Fatal(object aMessage, UnityEngine.Object aContext, Exception aException)
		{
            mLogger.Log(mCallerStackBoundaryDeclaringType, Level.Fatal, new LogMessageWithContext(aMessage, aContext), aException);
		}
        #endregion

        #region properties
        /// <summary>
        /// A runtime check of log4net's configured threshold, independent of the compile symbols.
        /// It can be true while Debug calls are compiled out. It can also be false while they are
        /// compiled in, and then those calls still evaluate their arguments and run string.Format
        /// but produce no output.
        /// </summary>
        public bool IsDebugEnabled
        {
            get
            {
                return mLog.IsDebugEnabled;
            }
        }

        /// <summary>
        /// Read from mLog, the same logger the Info methods write through, so it agrees with
        /// whether an Info call would be emitted.
        /// </summary>
        public bool IsInfoEnabled
        {
            get
            {
                return mLog.IsInfoEnabled;
            }
        }

        /// <summary>
        /// Like IsDebugEnabled, this reflects runtime configuration only and says nothing about
        /// whether Warn calls survived compilation.
        /// </summary>
        public bool IsWarnEnabled
        {
            get
            {
                return mLog.IsWarnEnabled;
            }
        }
        /// <summary>
        /// Checking this before calling ErrorFormat avoids building a message that the runtime
        /// threshold would discard.
        /// </summary>
        public bool IsErrorEnabled
        {
            get
            {
                return mLog.IsErrorEnabled;
            }
        }

        /// <summary>
        /// The same runtime check for Fatal; a caller can use it to skip costly FatalFormat
        /// arguments.
        /// </summary>
        public bool IsFatalEnabled
        {
            get
            {
                return mLog.IsFatalEnabled;
            }
        }
        #endregion
	}
}
