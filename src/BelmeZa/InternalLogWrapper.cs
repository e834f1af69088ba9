/*
 * Declares the logging surface callers use, while a subclass such as DefaultLogWrapper does the
 * actual work. Each of the five severities, Debug through Fatal, has nine abstract members: a
 * plain message, five Format overloads, and three overloads taking an exception, a Unity context
 * object, or both. The class has no default bodies, so a concrete subclass must override all
 * forty-five.
 */
using System;

namespace BelmeZa
{
    public abstract class InternalLogWrapper
    {
        #region Log Methods (Debug, Info, Warn, Error, Fatal, Debug, Info, Warn, Error, Fatal)
        #region Log Methods (Debug, Info, Warn, Error, Fatal) without Exception
        /// <summary>
        /// Takes any object, not just a string, so the implementation decides how the message is
        /// rendered.
        /// </summary>
        public abstract void Debug(object aMessage);
        /// <summary>
        /// The params form receives all arguments as one array; with no arguments after the format
        /// it receives an empty array.
        /// </summary>
        public abstract void DebugFormat(string aFormat, params object[] aArgs);
        /// <summary>
        /// With one to three arguments, the compiler prefers these fixed-arity overloads over the
        /// params form, so no array is built at the call site.
        /// </summary>
        public abstract void DebugFormat(string aFormat, object aArg0);
        public abstract void DebugFormat(string aFormat, object aArg0, object aArg1);
        public abstract void DebugFormat(string aFormat, object aArg0, object aArg1, object aArg2);
        /// <summary>
        /// Lets the caller choose the culture used when the arguments are formatted.
        /// </summary>
        public abstract void DebugFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs);

        public abstract void Info(object aMessage);
        public abstract void InfoFormat(string aFormat, params object[] aArgs);
        public abstract void InfoFormat(string aFormat, object aArg0);
        public abstract void InfoFormat(string aFormat, object aArg0, object aArg1);
        public abstract void InfoFormat(string aFormat, object aArg0, object aArg1, object aArg2);
        public abstract void InfoFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs);

        public abstract void Warn(object aMessage);
        public abstract void WarnFormat(string aFormat, params object[] aArgs);
        public abstract void WarnFormat(string aFormat, object aArg0);
        public abstract void WarnFormat(string aFormat, object aArg0, object aArg1);
        public abstract void WarnFormat(string aFormat, object aArg0, object aArg1, object aArg2);
        public abstract void WarnFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs);

        public abstract void Error(object aMessage);
        public abstract void ErrorFormat(string aFormat, params object[] aArgs);
        public abstract void ErrorFormat(string aFormat, object aArg0);
        public abstract void ErrorFormat(string aFormat, object aArg0, object aArg1);
        public abstract void ErrorFormat(string aFormat, object aArg0, object aArg1, object aArg2);
        public abstract void ErrorFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs);

        public abstract void Fatal(object aMessage);
        public abstract void FatalFormat(string aFormat, params object[] aArgs);
        public abstract void FatalFormat(string aFormat, object aArg0);
        public abstract void FatalFormat(string aFormat, object aArg0, object aArg1);
        public abstract void FatalFormat(string aFormat, object aArg0, object aArg1, object aArg2);
        public abstract void FatalFormat(IFormatProvider aProvider, string aFormat, params object[] aArgs);
        #endregion

        #region Log Methods (Debug, Info, Warn, Error, Fatal) with Exception
        /// <summary>
        /// Because the exception is a separate argument, an implementation can log it apart from
        /// the message.
        /// </summary>
        public abstract void Debug(object aMessage, Exception aException);
        /// <summary>
        /// Ties the message to a UnityEngine.Object; DefaultLogWrapper wraps the two into one
        /// message object.
        /// </summary>
        public abstract void Debug(object aMessage, UnityEngine.Object context);
        /// <summary>
        /// Takes the Unity context and the exception together, in that order.
        /// </summary>
        public abstract void Debug(object aMessage, UnityEngine.Object context, Exception aException);

        public abstract void Info(object aMessage, Exception aException);
        public abstract void Info(object aMessage, UnityEngine.Object context);
        public abstract void Info(object aMessage, UnityEngine.Object context, Exception aException);

        public abstract void Warn(object aMessage, Exception aException);
        public abstract void Warn(object aMessage, UnityEngine.Object context);
        public abstract void Warn(object aMessage, UnityEngine.Object context, Exception aException);

        public abstract void Error(object aMessage, Exception aException);
        public abstract void Error(object aMessage, UnityEngine.Object context);
        public abstract void Error(object aMessage, UnityEngine.Object context, Exception aException);

        public abstract void Fatal(object aMessage, Exception aException);
        public abstract void Fatal(object aMessage, UnityEngine.Object context);
        /// <summary>
        /// Fatal's three variants complete the same message, context and exception set as the other
        /// levels.
        /// </summary>
        public abstract void Fatal(object aMessage, UnityEngine.Object context, Exception aException);
        #endregion
        #endregion
    }
}
