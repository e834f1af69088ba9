/*
 * Converts each log4net logging event into a ConsolePlusEvent and publishes it through
 * Log4NetListener. It also reports logger names to that listener, both each new logger as it is
 * created and the full current list on request. The constructor attaches both hooks using the
 * log4net repository for this type's assembly, and OnClose detaches them, so the two must stay
 * paired. One FixFlags value, starting as FixFlags.Partial, decides which optional fields are
 * copied; through the public properties only location info, user name and identity can be switched
 * afterwards.
 */
using BelmeZa.Extension.Dotnet;
using ObreVik;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa {
    ///Appender to the BelmeZa.Console window
    public class ConsolePlusAppender : AppenderSkeleton {
        private const string NA = "?";

        ///Initialise the appender. Setup the <see cref="Hierarchy.LoggerCreatedEvent"/> event
        ///handler to propagate the loggers to the console window at creation time.
        public ConsolePlusAppender() {
            // Partial is log4net's subset of message, thread name, exception, domain and
            // properties, leaving location info, user name and identity off, which matches the
            // defaults stated on the properties below.
            m_FixFlags = FixFlags.Partial;

            ILoggerRepository lLoggerRepo = LogManager.GetRepository(typeof(ConsolePlusAppender).GetAssemblyExt());
            // The cast yields null when the repository is not a Hierarchy; then creation events
            // are never forwarded, but name requests still work.
            Hierarchy         lHierarchy  = lLoggerRepo as Hierarchy;
            if (lHierarchy is not null) {
                lHierarchy.LoggerCreatedEvent += ConsolePlusAppender_LoggerCreatedEvent;
            }

            Log4NetListener.OnGetLoggerNames += GetCurrentLoggerNames;
        }

        /// <summary>
        /// Bit set read by the Fix* properties; in Append only user name, identity and location
        /// info depend on it, while the other fields are copied regardless.
        /// </summary>
        private FixFlags m_FixFlags;

        ///Stop following the events when log4net closes the appender, so it can be released.
        protected override void OnClose() {
            Log4NetListener.OnGetLoggerNames -= GetCurrentLoggerNames;

            ILoggerRepository lLoggerRepo = LogManager.GetRepository(typeof(ConsolePlusAppender).GetAssemblyExt());
            Hierarchy lHierarchy          = lLoggerRepo as Hierarchy;
            if (lHierarchy is not null) {
                lHierarchy.LoggerCreatedEvent -= ConsolePlusAppender_LoggerCreatedEvent;
            }
        }

        private void ConsolePlusAppender_LoggerCreatedEvent(object aSender, LoggerCreationEventArgs aEvt) {
            // Only the logger name is forwarded, with this appender as sender.
            Log4NetListener.PublishLoggerCreationEvent(this, aEvt.Logger.Name);
        }

        ///<summary>The fields of the logging event that are kept.</summary>
        protected virtual FixFlags Fix { get => m_FixFlags; set => m_FixFlags = value; }

        ///<summary>Whether the message is kept. default: true</summary>
        public bool FixMessage => (m_FixFlags & FixFlags.Message) != 0;

        ///<summary>Whether the thread name is kept. default: true</summary>
        public bool FixThreadName => (m_FixFlags & FixFlags.ThreadName) != 0;

        ///<summary>Whether the location information is kept. default: false</summary>
        public bool FixLocationInfo {
            get => (m_FixFlags & FixFlags.LocationInfo) != 0;
            // Sets or clears just the LocationInfo bit and leaves the others untouched; for
            // example, Partial with true gains LocationInfo, and setting false removes it again.
            set => m_FixFlags = value ? m_FixFlags | FixFlags.LocationInfo : m_FixFlags & ~FixFlags.LocationInfo;
        }

        ///<summary>Whether the user name is kept. default: false</summary>
        public bool FixUserName {
            get => (m_FixFlags & FixFlags.UserName) != 0;
            set => m_FixFlags = value ? m_FixFlags | FixFlags.UserName : m_FixFlags & ~FixFlags.UserName;
        }

        ///<summary>Whether the domain is kept. default: true</summary>
        public bool FixDomain => (m_FixFlags & FixFlags.Domain) != 0;

        ///<summary>Whether the identity is kept. default: false</summary>
        public bool FixIdentity {
            get => (m_FixFlags & FixFlags.Identity) != 0;
            set => m_FixFlags = value ? m_FixFlags | FixFlags.Identity : m_FixFlags & ~FixFlags.Identity;
        }

        ///<summary>Whether the exception is kept. default: true</summary>
        public bool FixException => (m_FixFlags & FixFlags.Exception) != 0;

        ///<summary>Whether the properties are kept. default: true</summary>
        public bool FixProperties => (m_FixFlags & FixFlags.Properties) != 0;

        ///<inheritdoc/>
        protected override bool RequiresLayout => true;

        ///<inheritdoc/>
        protected override void Append(LoggingEvent aLoggingEvent) {
            // A null event is dropped silently rather than published.
            if (aLoggingEvent is null) {
                return;
            }

            // User name and identity fall back to NA ("?") when their flags are off. TimeStamp_ms
            // is whole milliseconds since log4net's LoggingEvent.StartTime, truncated by the cast,
            // so an event 1.5007 s after start gives 1500. UnityContext is set only in the editor
            // and only when the message object is a LogMessageWithContext.
            ConsolePlusEvent lEvent = new ConsolePlusEvent() {
                LoggerName      = aLoggingEvent.LoggerName,
                RenderedMessage = aLoggingEvent.RenderedMessage,
                ThreadName      = aLoggingEvent.ThreadName,
                TimeStamp       = aLoggingEvent.TimeStamp,
                TimeStamp_ms    = (long)(aLoggingEvent.TimeStamp - LoggingEvent.StartTime).TotalMilliseconds,
                ExceptionObject = aLoggingEvent.ExceptionObject,

                UserName = FixUserName ? aLoggingEvent.UserName : NA,

                Domain   = aLoggingEvent.Domain,
                Identity = FixIdentity ? aLoggingEvent.Identity : NA,

                LaidOutMessage = RenderLoggingEvent(aLoggingEvent),

                UnityContext = Application.isEditor && aLoggingEvent.MessageObject is LogMessageWithContext lMessage ?
                               lMessage.Context : null,

                LevelIndex = aLoggingEvent.Level.ToLevelIndex()
            };

            if (FixLocationInfo) {
                // The frame array is sized to the source's frame count, or 0 when log4net has
                // none, so the loop below fills every slot by index.
                lEvent.LocationInformation = new LocationInfo(aLoggingEvent.LocationInformation.StackFrames is null ? 0 : aLoggingEvent.LocationInformation.StackFrames.Length) {
                    ClassName  = aLoggingEvent.LocationInformation.ClassName,
                    MethodName = aLoggingEvent.LocationInformation.MethodName,
                    FileName   = aLoggingEvent.LocationInformation.FileName,
                    LineNumber = aLoggingEvent.LocationInformation.LineNumber
                };

                if (aLoggingEvent.LocationInformation.StackFrames is not null) {
                    int i = 0;
                    foreach (log4net.Core.StackFrameItem lItem in aLoggingEvent.LocationInformation.StackFrames) {
                        // The name includes the parameter list, e.g. method Foo with parameters
                        // "int a" and "string b" becomes "Foo(int a, string b)".
                        StackFrameItem lInfo = new StackFrameItem() {
                            ClassName  = lItem.ClassName,
                            MethodName = $"{lItem.Method.Name}({string.Join(", ", lItem.Method.Parameters)})",
                            FileName   = lItem.FileName,
                            LineNumber = lItem.LineNumber
                        };
                        lEvent.LocationInformation.StackFrames[i] = lInfo;
                        i++;
                    }
                }
            }
            else {
                // An empty LocationInfo is still assigned, so the field is set on both branches.
                lEvent.LocationInformation = new LocationInfo { };
            }

            Log4NetListener.PublishLoggingEvent(this, lEvent);
        }

        /// <summary>
        /// Handler for Log4NetListener.OnGetLoggerNames; it ignores the sender and returns the
        /// names of the loggers currently in this assembly's repository, which is an empty list
        /// when there are none.
        /// </summary>
        public IList<string> GetCurrentLoggerNames(object aSender) {
            ILog[] lLoggers = LogManager.GetCurrentLoggers(typeof(ConsolePlusAppender).GetAssemblyExt());
            List<string> lNames = new List<string>(lLoggers.Length);
            foreach (ILog lLogger in lLoggers) {
                lNames.Add(lLogger.Logger.Name);
            }
            return lNames;
        }
    }
}
