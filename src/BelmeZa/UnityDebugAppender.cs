/*
 * Writes each log4net event to the Unity console, choosing Debug.Log, LogWarning or LogError by
 * level and passing along the Unity object when the message carries one.
 */
using log4net.Appender;
using log4net.Core;
using System;
using UnityEngine;

namespace BelmeZa {
    public class UnityDebugAppender : AppenderSkeleton {
        public UnityDebugAppender() {
        }

        protected override bool RequiresLayout => true;

        protected override void Append(LoggingEvent loggingEvent) {
            // Info and every lower level, such as Debug, go to Debug.Log.
            if (loggingEvent.Level <= Level.Info) {
                UnityEngine.Object lContext = loggingEvent.MessageObject is LogMessageWithContext lMessage ? lMessage.Context : null;
                LogMessageUtils.CropAndLog(RenderLoggingEvent(loggingEvent), UnityEngine.Debug.Log, lContext);
            }
            else if (loggingEvent.Level <= Level.Warn) {
                UnityEngine.Object lContext = loggingEvent.MessageObject is LogMessageWithContext lMessage ? lMessage.Context : null;
                LogMessageUtils.CropAndLog(RenderLoggingEvent(loggingEvent), UnityEngine.Debug.LogWarning, lContext);

            }
            else if (loggingEvent.Level <= Level.Log4Net_Debug) {
                // Error, Fatal and anything else up to Log4Net_Debug become Unity errors; events
                // above that level are not written at all.
                UnityEngine.Object lContext = loggingEvent.MessageObject is LogMessageWithContext lMessage ? lMessage.Context : null;
                LogMessageUtils.CropAndLog(RenderLoggingEvent(loggingEvent), UnityEngine.Debug.LogError, lContext);
            }
        }
    }
}
