using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using BelmeZa.Extension.Dotnet;

using log4net;
using log4net.Config;
using log4net.Util;
using log4net.Repository.Hierarchy;
using log4net.Core;
using log4net.Appender;
using log4net.ObjectRenderer;
using log4net.Repository;
using log4net.Filter;
using log4net.Layout;

using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Serializable root of the configuration tree: debug, update and threshold flags, the root
    /// config, and lists of loggers, appenders, renderers and params. Implementing
    /// ISerializationCallbackReceiver lets Unity notify the object after it loads the asset, which
    /// is where native log forwarding is hooked.
    /// </summary>
    [System.Serializable]
    public class UnityEditorConfigurator : ScriptableObject, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Name of the log4net logger that receives forwarded Unity console messages; a
        /// LoggerConfig with this exact name is how levels and appenders for those messages are
        /// chosen.
        /// </summary>
        private const string UNITY_LOGGER = "Unity";
        /// <summary>
        /// Static because the Unity event handler that uses it is static; filled lazily by
        /// StartListeningToUnityNativeMessages or by the handler itself, and shared by every
        /// instance of this class.
        /// </summary>
        private static log4net.Core.ILogger m_UnityLogger;

        /// <summary>
        /// Applies the serialized settings to the repository belonging to this class's assembly. It
        /// then writes one Info line through a logger for this type, so that line shows up only if
        /// the new configuration routes Info from this type to some appender. The list that
        /// Configure returns is not used here; the same messages are still stored on the
        /// repository.
        /// </summary>
        public void Init()
        {
            var repo = LogManager.GetRepository(typeof(UnityEditorConfigurator).GetAssemblyExt());
            Configure(repo);

            var logger = LogManager.GetLogger(typeof(UnityEditorConfigurator)).Logger;
            // m_DeclaringType is passed as the caller stack boundary type, which log4net uses when
            // it works out location information for the event.
            logger.Log(m_DeclaringType, Level.Info, "Using custom log4net configuration.", null);
        }

        /// <summary>
        /// Containts all created appenders, shared by all configs.
        /// </summary>
        private readonly Dictionary<string, IAppender> m_AppenderBag = new Dictionary<string, IAppender>();

        /// <summary>
        /// Finds a MethodInfo by name and the following naming convention.
        /// 
        /// Methods can be named aName and must by public (inherited), non-static and 
        /// take exactly one parameter (type doesn't matter).
        /// </summary>
        /// <param name="aTargetType">Find the method on this type.</param>
        /// <param name="aName">The name of the method to find.</param>
        /// <returns>The found method info.</returns>
        private static MethodInfo FindMethodInfo(System.Type aTargetType, string aName)
        {
            // Accepts either the exact name or "Add" plus the name, so a Param called "Filter" can
            // reach an AddFilter method. Example: aName "Appender" matches a method named Appender
            // or AddAppender. The first qualifying method in the array from GetInstanceMethodsExt
            // wins, and null is returned when none qualifies.
            String methodName = aName;
            String addMethodName = "Add" + aName;
            MethodInfo[] methods = aTargetType.GetInstanceMethodsExt();
            MethodInfo methodInfo = null;
            for (int i = 0; i < methods.Length; i++)
            {
                MethodInfo method = methods[i];
                // Static methods are ignored because the callers invoke the result on an instance.
                if (!method.IsStatic)
                {
                    if (method.Name.CompareInvariantExt(methodName) == 0 || method.Name.CompareInvariantExt(addMethodName) == 0)
                    {
                        ParameterInfo[] methodParams = method.GetParameters();
                        // Only one-parameter methods qualify, because callers read
                        // GetParameters()[0] and invoke with exactly one argument; an overload
                        // with a different parameter count is passed over and the search
                        // continues.
                        if (methodParams.Length == 1)
                        {
                            methodInfo = method;
                            break;
                        }
                    }
                }
            }

            return methodInfo;
        }

        /// <summary>
        /// Wraps InternalConfigure in a LogLog.LogReceivedAdapter, so every internal log4net
        /// message raised during configuration (debug, warn and error) is collected into initErrors
        /// until the using block ends. The list is then stored on the repository and also returned;
        /// it is empty when nothing was logged.
        /// </summary>
        private ICollection Configure(log4net.Repository.ILoggerRepository repository)
        {
            var initErrors = new List<LogLog>();

            using (new LogLog.LogReceivedAdapter(initErrors))
            {
                InternalConfigure(repository);
            }

            // With a null repository, InternalConfigure has already logged an error into the list,
            // and that list is returned without touching anything else.
            if (repository != null)
            {
                repository.ConfigurationMessages = initErrors;
                // The repository is marked configured even when errors were collected; callers
                // have to inspect ConfigurationMessages to see whether anything failed.
                repository.Configured = true;
                var repositorySkeleton = repository as LoggerRepositorySkeleton;
                if (repositorySkeleton != null)
                {
                    // Only repositories derived from LoggerRepositorySkeleton expose
                    // RaiseConfigurationChanged, so listeners on other repository types are not
                    // notified.
                    repositorySkeleton.RaiseConfigurationChanged(new ConfigurationChangedEventArgs(initErrors));
                }
            }

            return initErrors;
        }

        /// <summary>
        /// Runs the configuration steps in a fixed order. First the debug flag, the update mode and
        /// the optional reset are handled. Then come the root, the named loggers and the renderers,
        /// then the default renderer, then the hierarchy params, and last the threshold. Appenders
        /// are built on demand by whichever of these steps first names them.
        /// </summary>
        private void InternalConfigure(ILoggerRepository repository)
        {
            if (repository == null)
            {
                // Without a repository there is nothing to configure; the error goes into the list
                // collected by Configure.
                LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Configuration: no ILoggerRepository specified.");
                return;
            }

            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Configuring repository [" + repository.Name + "] using " + m_DeclaringType + ".");
            // Clearing the bag makes each run build fresh appender instances, while within one run
            // every reference to a name still resolves to the same object.
            m_AppenderBag.Clear();

            // The flag is applied only when it is defined and internal debugging is currently off.
            // A configuration can therefore switch internal debugging on, but a defined false
            // cannot switch it off once it is already on.
            if (m_Debug.IsDefined() && !LogLog.InternalDebugging)
            {
                LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Internal debug attribute [" + m_Debug + "].");
                if (m_Debug.IsDefined())
                {
                    LogLog.InternalDebugging = m_Debug.ToBool();
                }
            }

            // An undefined mode is logged as Undefined. Only Overwrite triggers a reset; any other
            // value lays the new settings over whatever the repository already holds.
            ConfigUpdateMode update = m_Update.IsDefined() ? m_Update : ConfigUpdateMode.Undefined;

            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Configuration update mode [" + update + "].");

            if (update == ConfigUpdateMode.Overwrite)
            {
                // The reset happens before any element is processed, so the root, the loggers and
                // the renderers configured below start from a reset repository.
                repository.ResetConfiguration();

                LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Configuration reset before reading config.");
            }

            // Process all the configuration elements
            if ((m_Root != null) && m_Root.IsDefined())
            {
                // The root is touched only when RootConfig.IsDefined is true. A root with no
                // defined level, no non-empty appender names and no named params is left as it
                // was, including the appenders it already has.
                m_Root.Configure(this, repository);
            }

            // Loggers are configured in list order. If two entries share a name, the later one
            // removes the appenders the earlier one added and sets its own.
            foreach (LoggerConfig loggerConfig in m_Loggers)
            {
                loggerConfig.Configure(this, repository);
            }

            foreach (RendererConfig rendererConfig in m_Renderers)
            {
                // Renderers from configuration are registered here, before the default renderer
                // below.
                rendererConfig.Configure(this, repository);
            }

            // Configure the hierarchy

            var h = repository as Hierarchy;

            // The default renderer for LogMessageWithContext is registered after all
            // RendererConfig entries, so it takes precedence over a configured renderer for that
            // same type.
            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Rendering class [" + typeof(LogMessageWithContextRenderer) + "], Rendered class [" + typeof(LogMessageWithContext) + "].");

            // Set up the default renderer
            var renderer = new LogMessageWithContextRenderer();
            // Put maps the rendered type to the renderer in the hierarchy's RendererMap; a later
            // Put for the same type replaces the earlier mapping.
            h.RendererMap.Put(typeof(LogMessageWithContext), renderer);

            // NOTE: This has to go AFTER the setting of the default renderer.
            foreach (Param p in m_Params)
            {
                // Hierarchy params target the Hierarchy object itself; the repository is passed
                // along so that Level-typed values can be resolved by name.
                p.SetOnTarget(h, repository);
            }

            // Undefined falls back to All only for the debug message; the repository Threshold is
            // assigned solely when m_Threshold is defined, so an undefined threshold leaves the
            // current one in place.
            LevelValues levelV = m_Threshold.IsDefined() ? m_Threshold : LevelValues.All;
            Level thresholdLevel = levelV.ToLevel();

            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Hierarchy Threshold [" + thresholdLevel.DisplayName + "].");
            if (m_Threshold.IsDefined())
            {
                repository.Threshold = thresholdLevel;
            }
        }

        /// <summary>
        /// Used internally to find or create Appenders specified in configuration.
        /// </summary>
        /// <param name="appenderName">The name of the appender to find.</param>
        /// <param name="repository">The repository the appender should be part of.</param>
        /// <returns>The appender with the name specified or null.</returns>
        private IAppender FindAppenderByReference(string appenderName, ILoggerRepository repository)
        {
            // Returns the cached instance when the name was already built during this run.
            // Otherwise it scans m_Appenders for the first entry whose name equals appenderName,
            // builds it, and caches it only on success. A failed build is therefore attempted, and
            // logged, again on every later reference, and an unknown name returns null.
            IAppender appender = null;
            bool appenderFound = m_AppenderBag.TryGetValue(appenderName, out appender);
            if (appenderFound) 
            {
                return appender;
            }
            else
            {
                // Look for the appender reference, if not found then it hasn't been configured.
                AppenderConfig foundAppender = null;
                foreach(AppenderConfig a in m_Appenders)
                {
                    // String == compares ordinally and is case-sensitive, so "Console" and
                    // "console" are different appenders.
                    if (a.m_Name == appenderName)
                    {
                        foundAppender = a;
                        break;
                    }
                }

                if (foundAppender != null)
                {
                    // InstantiateAppender may call back into this method for the appender's own
                    // sub-appender references, so child appenders are built and cached before
                    // their parent is.
                    appender = foundAppender.InstantiateAppender(this, repository);
                    if (appender != null) 
                    {
                        // Only non-null results are cached; the null from a failed build is
                        // returned to the caller without being stored.
                        m_AppenderBag[appenderName] = appender;
                    }
                    return appender;
                }
                else
                {
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: No appender named [" + appenderName + "] could be found.");
                    return null;
                }
            }
        }

        /// <summary>
        /// Source type passed to every LogLog call in this file, including calls from the nested
        /// config classes.
        /// </summary>
        private static readonly Type m_DeclaringType = typeof(UnityEditorConfigurator);
        /// <summary>
        /// Its full name is searched for in Unity stack traces to recognise console messages that
        /// come from within this appender type.
        /// </summary>
        private static readonly Type m_Log4NetAppenderType = typeof(UnityDebugAppender);
        /// <summary>
        /// Passed as the caller stack boundary type when forwarded Unity messages are logged.
        /// </summary>
        private static readonly Type m_UnityNativeLoggerType = typeof(UnityEngine.Debug);

        /// <summary>
        /// Prepares forwarding of Unity console messages. It obtains the "Unity" logger if it is
        /// not already held, and caches the appender type name before subscribing, so the handler
        /// always has a name to search for. It then subscribes the handler. It runs on every
        /// deserialization and may also be called directly.
        /// </summary>
        public static void StartListeningToUnityNativeMessages()
        {
            // ?? keeps a logger obtained earlier, so repeated calls do not look it up again.
            m_UnityLogger = m_UnityLogger ?? LogManager.GetLogger(typeof(UnityEditorConfigurator).GetAssemblyExt(), UNITY_LOGGER).Logger;
            m_Log4NetAppenderTypeStr = m_Log4NetAppenderType.FullName;
            // Removing first makes repeated calls leave exactly one subscription; removing a
            // handler that is not subscribed does nothing.
            UnityEngine.Application.logMessageReceived -= OnUnityEngineDebugLog;
            UnityEngine.Application.logMessageReceived += OnUnityEngineDebugLog;
        }

        /// <summary>
        /// Full name of the UnityDebugAppender type, set in StartListeningToUnityNativeMessages and
        /// read by LogComesFromLog4NetAppender.
        /// </summary>
        private static string m_Log4NetAppenderTypeStr;

        /// <summary>
        /// Handles Application.logMessageReceived and re-logs each message through the "Unity"
        /// log4net logger. Messages from within the UnityDebugAppender type are dropped. Only the
        /// message text is forwarded: the Unity stack trace is used solely for that check, and the
        /// exception argument is null.
        /// </summary>
        private static void OnUnityEngineDebugLog(string aLogString, string aStackTrace, LogType aType)
        {
            // A message raised from within the appender type is not re-logged, so it is not
            // recorded a second time.
            if (LogComesFromLog4NetAppender(aStackTrace))
            {
                return;
            }

            Level level;

            switch (aType)
            {
                // Log maps to Debug, Warning to Warn, Error and Exception both to Error, Assert to
                // Fatal, and any other LogType to Debug.
                case LogType.Log: level = Level.Debug; break;
                case LogType.Warning: level = Level.Warn; break;
                case LogType.Error:
                case LogType.Exception: level = Level.Error; break;
                case LogType.Assert: level = Level.Fatal; break;
                default: level = Level.Debug; break;
            }

            // Looked up again when the static field is still empty; the following null check
            // guards the call if the lookup yields nothing.
            if (m_UnityLogger == null)
            {
                m_UnityLogger = LogManager.GetLogger(typeof(UnityEditorConfigurator).GetAssemblyExt(), UNITY_LOGGER).Logger;
            }

            if (m_UnityLogger != null)
            {
                m_UnityLogger.Log(m_UnityNativeLoggerType, level, aLogString, null);
            }
        }

        /// <summary>
        /// Plain substring test on the whole stack trace text. A frame naming the appender type
        /// matches, and so does any frame whose text contains that full name, such as a nested type
        /// of it.
        /// </summary>
        private static bool LogComesFromLog4NetAppender(string aStackTrace)
        {
            return aStackTrace.Contains(m_Log4NetAppenderTypeStr);
        }

        /// <summary>
        /// Serialized description of one appender: its name, the type name used to create it,
        /// params, names of sub-appenders, a layout and filters. InstantiateAppender turns it into
        /// a live appender.
        /// </summary>
        [System.Serializable]
        public class AppenderConfig
        {
            #region Serialize

            /// <summary>
            /// Key that AppenderRefs on loggers, the root and other appenders use to find this
            /// entry; compared case-sensitively in FindAppenderByReference.
            /// </summary>
            public string m_Name;
            /// <summary>
            /// Resolved with SystemInfo.GetTypeFromString with throwOnError and ignoreCase both
            /// true; the type must implement IAppender and be creatable by
            /// Activator.CreateInstance.
            /// </summary>
            public string m_Type;
            public List<Param> m_Params = new List<Param>();
            public List<string> m_AppenderRefs = new List<string>();
            public LayoutConfig m_Layout = new LayoutConfig();
            public List<FilterConfig> m_Filters = new List<FilterConfig>();

            #endregion

            /// <summary>
            /// Name of the appender property that receives the layout object.
            /// </summary>
            private static readonly string LAYOUT_PROP_NAME = "Layout";

            /// <summary>
            /// Sets the layout through reflection on a writable property named Layout. The
            /// property's type must accept an ILayout reference, such as ILayout itself or object.
            /// A property declared as a concrete layout class fails the IsAssignableFrom check and
            /// only produces an error, even when the instance would fit.
            /// </summary>
            private void SetLayoutOnAppenderInstance(IAppender aAppenderIntf, ILayout aLayoutIntf)
            {
                object appenderObj = aAppenderIntf;
                var appenderType = appenderObj.GetType();

                PropertyInfo layoutProp = appenderType.GetInstancePropertyExt(LAYOUT_PROP_NAME, true);

                if (layoutProp != null && layoutProp.CanWrite)
                {
                    Type layoutPropType = layoutProp.PropertyType;

                    if (layoutPropType.IsAssignableFrom(typeof(ILayout)))
                    {
                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Setting Property [" + layoutProp.Name + "] to " + aLayoutIntf.GetType().Name + " value [" + aLayoutIntf + "].");

                        // Exceptions thrown inside the setter arrive wrapped in
                        // TargetInvocationException; the inner one is logged and the appender
                        // keeps being built.
                        try
                        {
                            layoutProp.SetValueExt(appenderObj, aLayoutIntf, null);
                        }
                        catch (TargetInvocationException targetInvocationEx)
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to set Property [" + layoutProp.Name + "] on object [" + appenderObj + "] using value [" + aLayoutIntf + "].", targetInvocationEx.InnerException);
                        }
                    }
                    else
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Type of Property [" + layoutProp.Name + "] on object [" + appenderObj + "] is not assignable from [" + aLayoutIntf + "].");
                    }
                }
                else
                {
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Cannot find writeable Property [" + LAYOUT_PROP_NAME + "] to set ILayout [" + aLayoutIntf + "] on object [" + appenderObj + "].");
                }
            }

            /// <summary>
            /// Passed to FindMethodInfo, which also accepts a method named "AddAddFilter".
            /// </summary>
            private static readonly string ADDFILTER_METHOD_NAME = "AddFilter";

            /// <summary>
            /// Adds a filter through reflection, following the same pattern as the layout setter.
            /// It finds a one-argument AddFilter method, checks that its parameter type can accept
            /// an IFilter reference, and invokes it; each failure is logged rather than thrown.
            /// </summary>
            private void AddFilterToAppenderInstance(IAppender aAppenderIntf, IFilter aFilterIntf)
            {
                object appenderObj = aAppenderIntf;

                var appenderType = appenderObj.GetType();

                MethodInfo addFilterMethod = FindMethodInfo(appenderType, ADDFILTER_METHOD_NAME);

                if (addFilterMethod != null)
                {
                    // Indexing [0] is sound because FindMethodInfo only returns methods with
                    // exactly one parameter.
                    ParameterInfo methodParam = addFilterMethod.GetParameters()[0];
                    Type methodParamType = methodParam.ParameterType;

                    if (methodParamType.IsAssignableFrom(typeof(IFilter)))
                    {
                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Invoking [" + addFilterMethod.Name + "(" + aFilterIntf + ")] on object [" + appenderObj + "].");

                        try
                        {
                            // Filters are handed to AddFilter one at a time in the order of
                            // m_Filters.
                            addFilterMethod.Invoke(appenderObj, new object[] { aFilterIntf });
                        }
                        catch (TargetInvocationException targetInvocationEx)
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to Invoke [" + addFilterMethod.Name + "(" + aFilterIntf + ")] on object [" + appenderObj + "].", targetInvocationEx.InnerException);
                        }
                    }
                    else
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Type of parameter [" + methodParam.Name + "] (" + methodParamType + ") of method [" + addFilterMethod.Name + "] is not assignable from [" + aFilterIntf + "] (" + typeof(IFilter) + ").");
                    }
                }
                else
                {
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Cannot find suitable method [" + ADDFILTER_METHOD_NAME + "(" + typeof(IFilter).Name + ")] to set IFilter [" + aFilterIntf + "] on object [" + appenderObj + "].");
                }
            }

            /// <summary>
            /// Builds a live appender from this entry. The order is: create the type, set its name,
            /// attach sub-appenders, add filters, set the layout, apply params, and call
            /// ActivateOptions last so that activation sees every setting. Any exception escaping
            /// these steps is logged and turned into null, which FindAppenderByReference leaves
            /// uncached.
            /// </summary>
            internal IAppender InstantiateAppender(UnityEditorConfigurator aConfigurator, ILoggerRepository aRepository)
            {
                LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Loading Appender [" + m_Name + "] type: [" + m_Type + "].");

                try
                {
                    // Instantiate the appender object
                    var appender = (IAppender)Activator.CreateInstance(log4net.Util.SystemInfo.GetTypeFromString(m_Type, true, true));
                    // The cast throws InvalidCastException when the named type does not implement
                    // IAppender; the catch below reports it as a creation failure.
                    appender.Name = m_Name;

                    // Look for the appender attachable
                    var appenderAttachable = appender as IAppenderAttachable;
                    // Sub-appenders are resolved through the configurator's shared bag, so a
                    // sub-appender that a logger also references is the same instance in both
                    // places.
                    if (appenderAttachable != null)
                    {
                        // If we find it then, this appender has some appenders of its own!

                        // Now find the sub appenders by reference ( or create them if they haven't been defined)
                        // and add them to the AppenderAttachable
                        foreach (string appenderRef in m_AppenderRefs)
                        {
                            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Attaching appender named [" + appenderRef + "] to appender named [" + m_Name + "].");
                            IAppender refAppender = aConfigurator.FindAppenderByReference(appenderRef, aRepository);

                            // An unresolved reference is skipped; FindAppenderByReference has
                            // already logged why.
                            if (refAppender != null)
                            {
                                appenderAttachable.AddAppender(refAppender);
                            }
                        }
                    }
                    else
                    {
                        // References on an appender that cannot hold other appenders are each
                        // reported as an error and otherwise ignored.
                        foreach (string appenderRef in m_AppenderRefs)
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Requesting attachment of appender named [" + appenderRef + "] to appender named [" + m_Name + "] which does not implement log4net.Core.IAppenderAttachable.");
                        }
                    }

                    // Set filters
                    foreach (var filterConfig in m_Filters)
                    {
                        IFilter filter = filterConfig.InstantiateFilter(aConfigurator, aRepository);
                        AddFilterToAppenderInstance(appender, filter);
                    }

                    // Set layout
                    if ((m_Layout != null) && m_Layout.IsDefined())
                    {
                        ILayout layout = m_Layout.InstantiateLayout(aConfigurator, aRepository);
                        SetLayoutOnAppenderInstance(appender, layout);
                    }

                    // Params run after the layout and filters, so a Param named Layout would
                    // replace the layout set above.
                    foreach (Param param in m_Params)
                    {
                        param.SetOnTarget(appender, aRepository);
                    }

                    var optionHandler = appender as IOptionHandler;
                    if (optionHandler != null)
                    {
                        // Activation comes last so that it works with the final name, layout,
                        // filters and params.
                        optionHandler.ActivateOptions();
                    }

                    LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Created Appender [" + m_Name + "].");
                    return appender;
                }
                catch (Exception ex)
                {
                    // Covers an unknown type name (GetTypeFromString throws because throwOnError
                    // is true), constructor failures, invalid casts and other exceptions from the
                    // steps above.
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Could not create Appender [" + m_Name + "] of type [" + m_Type + "]. Reported error follows.", ex);
                    return null;
                }
            }

            /// <summary>
            /// Serialized description of a layout: a type name plus params applied to the new
            /// instance.
            /// </summary>
            [System.Serializable]
            public class LayoutConfig
            {
                public string m_Type;
                public List<Param> m_Params = new List<Param>();

                public bool IsDefined()
                {
                    // A layout counts as configured only when its type name is non-empty; params
                    // alone do not make it defined.
                    return !string.IsNullOrEmpty(m_Type);
                }

                /// <summary>
                /// Instantiated a Layout object using the LayoutConfig</summary>
                /// <param name="aConfigurator">The UnityEditorConfigurator</param>
                /// <param name="aRepository">The ILoggerRepository</param>
                /// <returns>An ILayout object</returns>

                internal ILayout InstantiateLayout(UnityEditorConfigurator aConfigurator, ILoggerRepository aRepository)
                {
                    // Creates the layout through its parameterless constructor, applies params in
                    // list order, then calls ActivateOptions. Any exception is logged and null is
                    // returned.
                    ILayout layout = null;

                    LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Loading Layout of Type [" + m_Type + "].");

                    try
                    {
                        layout = (ILayout)Activator.CreateInstance(log4net.Util.SystemInfo.GetTypeFromString(m_Type, true, true));

                        foreach (Param param in m_Params)
                        {
                            param.SetOnTarget(layout, aRepository);
                        }

                        var optionHandler = layout as IOptionHandler;
                        if (optionHandler != null)
                        {
                            optionHandler.ActivateOptions();
                        }

                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Created Layout of type [" + m_Type + "].");
                        return layout;
                    }
                    catch (Exception e)
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Could not create Layout of type [" + m_Type + "]. Reported error follows.", e);
                        return null;
                    }
                }

            }

            /// <summary>
            /// Serialized description of one filter, built the same way as a layout.
            /// </summary>
            [System.Serializable]
            public class FilterConfig
            {
                public string m_Type;
                public List<Param> m_Params = new List<Param>();

                internal IFilter InstantiateFilter(UnityEditorConfigurator aConfigurator, ILoggerRepository aRepository)
                {
                    // Creates the filter, applies its params, and activates it if it implements
                    // IOptionHandler. Any failure is logged and null is returned.
                    IFilter filter = null;

                    LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Loading Filter of Type [" + m_Type + "].");

                    try
                    {
                        filter = (IFilter)Activator.CreateInstance(log4net.Util.SystemInfo.GetTypeFromString(m_Type, true, true));

                        foreach (Param param in m_Params)
                        {
                            param.SetOnTarget(filter, aRepository);
                        }

                        var optionHandler = filter as IOptionHandler;
                        if (optionHandler != null)
                        {
                            optionHandler.ActivateOptions();
                        }

                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Created Filter of type [" + m_Type + "].");
                        return filter;
                    }
                    catch (Exception e)
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Could not create Filter of type [" + m_Type + "]. Reported error follows.", e);
                        return null;
                    }
                }

            }
        }

        /// <summary>
        /// Serialized settings for one named logger: additivity, level, params and the names of its
        /// appenders.
        /// </summary>
        [System.Serializable]
        public class LoggerConfig
        {
            #region Serialize

            public string m_Name;

            /// <summary>
            /// Undefined leaves the logger's current additivity unchanged.
            /// </summary>
            public TriStateBool m_Additivity = TriStateBool.Undefined;
            /// <summary>
            /// Undefined leaves the logger's current level unchanged.
            /// </summary>
            public LevelValues m_Level = LevelValues.Undefined;
            public List<Param> m_Params = new List<Param>();
            public List<string> m_AppenderRefs = new List<string>();

            #endregion

            /// <summary>
            /// GetLogger returns the named logger, creating it if needed. The logger is locked
            /// while it is changed. The order is: additivity, removal of all appenders, level,
            /// attaching the referenced appenders, and params last.
            /// </summary>
            internal void Configure(UnityEditorConfigurator aConfigurator, ILoggerRepository aRepository)
            {
                // Configure the logger
                LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Retrieving an instance of log4net.Repository.Logger for logger [" + m_Name + "].");
                var log = aRepository.GetLogger(m_Name) as log4net.Repository.Hierarchy.Logger;

                lock (log)
                {
                    // Set the additivity flag
                    if (m_Additivity.IsDefined())
                    {
                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Setting [" + log.Name + "] additivity to [" + m_Additivity + "].");
                        log.Additivity = m_Additivity.ToBool();
                    }

                    // Appenders are removed even when m_AppenderRefs is empty, so an entry with no
                    // references detaches every appender the logger had.
                    log.RemoveAllAppenders();

                    // Falling back to All serves only the debug message; log.Level is assigned
                    // solely when m_Level is defined.
                    LevelValues levelV = m_Level.IsDefined() ? m_Level : LevelValues.All;
                    Level level = levelV.ToLevel();
                    LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Logger [" + log.Name + "] Level string is [" + level.DisplayName + "].");
                    if (m_Level.IsDefined())
                    {
                        log.Level = level;
                    }

                    // Lastly set the logger appenders
                    foreach (string appenderRef in m_AppenderRefs)
                    {
                        // This lookup may create the appender on first use; a name missing from
                        // m_Appenders gives null and is logged below.
                        IAppender appender = aConfigurator.FindAppenderByReference(appenderRef, aRepository);
                        if (appender != null)
                        {
                            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Adding appender named [" + appenderRef + "] to logger [" + log.Name + "].");
                            log.AddAppender(appender);
                        }
                        else
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Appender named [" + appenderRef + "] not found.");
                        }
                    }

                    // Finally process any Param that have been set
                    foreach (Param param in m_Params)
                    {
                        // Params target the Logger object and run after its appenders are
                        // attached.
                        param.SetOnTarget(log, aRepository);
                    }
                }
            }
        }

        /// <summary>
        /// One name, type and value triple that sets a property, or calls a one-argument method, on
        /// a target object. When m_Value is null, an object is created and assigned instead of a
        /// converted string.
        /// </summary>
        [System.Serializable]
        public class Param
        {
            #region Serialize

            public string m_Name;
            public string m_Type;
            public string m_Value;

            #endregion

            public bool IsDefined()
            {
                // A param is defined when its name is non-empty; type and value are not checked.
                return !string.IsNullOrEmpty(m_Name);
            }

            /// <summary>
            /// Convert a string value to an object
            ///
            /// If the string value is null then it is returned directly.
            /// If the type is a string, it is returned directly.
            /// If the type has a <see cref="TypeConverter"/> then this is used to convert the string value.
            ///
            /// Place any conversion heuristics after this method has executed.
            /// Preconditions: value != null </summary>
            /// <param name="aType">The type to convert to</param>
            /// <param name="aValue">The string value to convert</param>
            /// <returns>The converted object</returns>
            protected object ConvertStringTo(Type aType, string aValue, ILoggerRepository aRepository)
            {
                // Level names are looked up in the hierarchy's LevelMap. Example: aType Level with
                // aValue "WARN" yields the Warn level, and an unknown name yields null after an
                // error is logged. Every other type goes through OptionConverter.ConvertStringTo.
                if (typeof(Level) == aType)
                {
                    // Handle Level's specially as you can only set Levels via strings. Even though Level is a class
                    // it doesn't work to treat it like one by specifying the name in a string (this is because 
                    // objectX = aRepository.Level["someStaticString"] is not legal C#)
                    var hierarchy = aRepository as log4net.Repository.Hierarchy.Hierarchy;
                    Level retVal = hierarchy.LevelMap[aValue];
                    if (retVal == null)
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Unknown Level Specified [" + aValue + "].");
                    }
                    return retVal;
                }

                // Example: aType int with aValue "42" returns the boxed 42; a string the converter
                // cannot handle comes back as null, and SetOnTarget reports that as a warning.
                return OptionConverter.ConvertStringTo(aType, aValue);
            }

            private bool HasAttributesOrElements()
            {
                // Returns false in every case, so in SetOnTarget a string-typed member with no
                // value always receives the empty string.
                return false;
            }

            /// <summary>
            /// Test if a <see cref="System.Type"/> is constructible with <c>Activator.CreateInstance</c>.
            /// </summary>
            /// <param name="type">The <see cref="System.Type"/> to look for a default constructor.</param>
            /// <returns><c>true</c> if the type is creatable using a default constructor, <c>false</c> otherwise.</returns>
            private static bool IsTypeConstructible(Type type)
            {
                // GetConstructor with an empty type array finds only a public parameterless
                // instance constructor; abstract classes and types without one report false.
                if (type.GetIsClassExt() && !type.GetIsAbstractExt())
                {
                    var defaultConstructor = type.GetConstructor(new Type[] { });
                    if (defaultConstructor != null && !defaultConstructor.IsAbstract && !defaultConstructor.IsPrivate)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Creates an object for a Param that has no value. It uses the type named in m_Type,
            /// or aDefaultTargetType when no type is named. If the type is not assignable to
            /// aTypeConstraint but OptionConverter can convert between them, it builds the object
            /// and converts it; otherwise it returns null. Example: an ILayout property and an
            /// empty m_Type give no default type, so null is returned with a "Missing Value or
            /// Type" error.
            /// </summary>
            protected object CreateParamObject(Type aDefaultTargetType, Type aTypeConstraint)
            {
                Type objectType = null;

                if (string.IsNullOrEmpty(m_Type))
                {
                    if (aDefaultTargetType == null)
                    {
                        // Reached when no type is named and the member type is not constructible,
                        // such as an interface like ILayout.
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Object type not specified. Cannot create object of type [" + aTypeConstraint.FullName + "]. Missing Value or Type.");
                        return null;
                    }

                    // Use the property type
                    objectType = aDefaultTargetType;
                }
                else
                {
                    // Read the explicit object type
                    try
                    {
                        // An unknown type name throws here because throwOnError is true; it is
                        // logged and null is returned.
                        objectType = log4net.Util.SystemInfo.GetTypeFromString(m_Type, true, true);
                    }
                    catch (Exception ex)
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to find type [" + m_Type + "].", ex);
                        return null;
                    }
                }

                bool requiresConversion = false;

                // Got the type check that it is a sub type of the PropertyType
                if ((aTypeConstraint != null) && (!aTypeConstraint.IsAssignableFrom(objectType)))
                {
                    // special case where the value determines the type 
                    if (OptionConverter.CanConvertTypeTo(objectType, aTypeConstraint))
                    {
                        // The object is built as objectType and converted to the constraint type
                        // after activation.
                        requiresConversion = true;
                    }
                    else
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Object type [" + objectType.FullName + "] is not assignable to type [" + aTypeConstraint.FullName + "]. There are no acceptable type conversions.");
                        return null;
                    }
                }

                // Create using the default constructor
                object createdObject = null;
                try
                {
                    // A failed constructor is logged and leaves createdObject null rather than
                    // returning early.
                    createdObject = Activator.CreateInstance(objectType);
                }
                catch (Exception createInstanceEx)
                {
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to construct object of type [" + objectType.FullName + "] Exception: " + createInstanceEx);
                }

                // Check if the new object implements IOptionHandler
                var createdObjectOptionHandler = createdObject as IOptionHandler;
                // Activation runs on an object with only default settings, since no nested params
                // are applied to objects created here.
                if (createdObjectOptionHandler != null)
                {
                    createdObjectOptionHandler.ActivateOptions();
                }

                // Allow for substitution types
                if (requiresConversion)
                {
                    return OptionConverter.ConvertTypeTo(createdObject, aTypeConstraint);
                }

                return createdObject;
            }

            /// <summary>
            /// Finds the member to set: first a writable property named m_Name, then a one-argument
            /// method named m_Name or Add plus m_Name. propertyType becomes the property type or
            /// the method's parameter type. A non-null m_Value is converted to that type and
            /// assigned. A null m_Value creates an object instead, or uses the empty string for
            /// string-typed members.
            /// </summary>
            internal void SetOnTarget(object aTarget, ILoggerRepository aRepository)
            {
                System.Type targetType = aTarget.GetType();
                Type propertyType = null;
                PropertyInfo propInfo = null;
                MethodInfo methodInfo = null;

                // Look for a Property propName on the target object

                propInfo = targetType.GetInstancePropertyExt(m_Name, true);

                // A read-only property does not count; the search moves on to methods.
                if ((propInfo != null) && propInfo.CanWrite)
                {
                    // found a Property

                    propertyType = propInfo.PropertyType;
                }
                else
                {
                    // Clearing propInfo marks the method path, which the assignment code below
                    // chooses whenever propInfo is null.
                    propInfo = null;

                    // look for a method with the signature propName(type)

                    methodInfo = FindMethodInfo(targetType, m_Name);
                    if (methodInfo != null)
                    {
                        ParameterInfo[] args = methodInfo.GetParameters();
                        // The parameter type stands in for the property type, so later conversions
                        // target what the method accepts.
                        propertyType = args[0].ParameterType;
                    }
                }

                // Found a property
                if (propertyType == null)
                {
                    // Neither a writable property nor a suitable method exists, so the param is
                    // dropped.
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Cannot find Property [" + m_Name + "] to set object on [" + aTarget + "].");
                    return;
                }

                // If we're here, either methodInfo or propInfo is non-null, 
                // and propertyType is set.

                if (m_Value != null)
                {
                    // Set only when the explicit type is not assignable but convertible; it holds
                    // the member's real type for the second conversion below.
                    Type fallbackType = null;

                    // If the type is specified then use that
                    if (!string.IsNullOrEmpty(m_Type))
                    {
                        try
                        {
                            // An explicit m_Type narrows or replaces the type the string is
                            // converted to.
                            Type explicitType = log4net.Util.SystemInfo.GetTypeFromString(m_Type, true, true);
                            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Parameter [" + m_Name + "] specified subtype [" + explicitType.FullName + "].");

                            // Check if the type is a subclass of the current value type (if present) 
                            // or of the property type (if no value)
                            if (!propertyType.IsAssignableFrom(explicitType))
                            {
                                // Example: the member is typed X and m_Type names a type Y that
                                // OptionConverter can convert to X. The string is first converted
                                // to Y, and then that Y value is converted to X.
                                if (OptionConverter.CanConvertTypeTo(explicitType, propertyType))
                                {
                                    // Since we do uncompleted parameter configuration (see ConvertStringTo()) conversion, we should redo it for explicit type.
                                    fallbackType = propertyType;
                                    propertyType = explicitType;
                                }
                                else
                                {
                                    // The explicit type is ignored and the string is converted to
                                    // the member's own type.
                                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: subtype [" + explicitType.FullName + "] set on [" + m_Name + "] is not a subclass of property type [" + propertyType.FullName + "] and there are no acceptable type conversions.");
                                }
                            }
                            else
                            {
                                // The explicit type is a subtype of the member type, so the string
                                // is converted straight into it.
                                propertyType = explicitType;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The lookup failure is logged and conversion falls back to the
                            // member's declared type.
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to find type [" + m_Type + "] set on [" + m_Name + "].", ex);
                        }
                    }

                    // Example: Param name "Threshold" with value "WARN" on an appender whose
                    // Threshold property is a Level resolves through LevelMap, and the property is
                    // set to Warn.
                    object convertedValue = ConvertStringTo(propertyType, m_Value, aRepository);

                    // The second conversion runs only after the first one succeeded.
                    if (convertedValue != null && fallbackType != null)
                    {
                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Performing additional conversion of value from [" + convertedValue.GetType().Name + "] to [" + fallbackType.Name + "].");
                        convertedValue = OptionConverter.ConvertTypeTo(convertedValue, fallbackType);
                    }

                    // Check if the value was converted

                    if (convertedValue != null)
                    {
                        // Got a converted result

                        if (propInfo != null)
                        {
                            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Setting Property [" + propInfo.Name + "] to " + convertedValue.GetType().Name + " value [" + convertedValue + "].");
                            try
                            {
                                // Exceptions from the setter arrive as TargetInvocationException
                                // and are logged with their inner exception.
                                propInfo.SetValueExt(aTarget, convertedValue, null);
                            }
                            catch (TargetInvocationException targetInvocationEx)
                            {
                                LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to set parameter [" + propInfo.Name + "] on object [" + aTarget + "] using value [" + convertedValue + "].", targetInvocationEx.InnerException);
                            }
                        }
                        else
                        {
                            // Method path, used for read-only or missing properties, e.g.
                            // AddAppender-style calls on the target.
                            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Setting Collection Property [" + methodInfo.Name + "] to " + convertedValue.GetType().Name + " value [" + convertedValue + "].");

                            try
                            {
                                methodInfo.Invoke(aTarget, new object[] { convertedValue });
                            }
                            catch (TargetInvocationException targetInvocationEx)
                            {
                                LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to set parameter [" + m_Name + "] on object [" + aTarget + "] using value [" + convertedValue + "].", targetInvocationEx.InnerException);
                            }
                        }
                    }
                    else
                    {
                        // A failed conversion is only a warning; the target keeps its current
                        // value.
                        LogLog.Warn(m_DeclaringType, "UnityEditorConfigurator: Unable to set property [" + m_Name + "] on object [" + aTarget + "] using value [" + m_Value + "] (with acceptable conversion types).");
                    }
                }
                else
                {
                    // Value not set - use default

                    object createdObject;

                    // A string member with no value receives the empty string instead of a created
                    // object.
                    if ((propertyType == typeof(string)) && !HasAttributesOrElements())
                    {
                        // If the property is a string and the element is empty (no attributes
                        // or child elements) then we special case the object value to an empty string.
                        // This is necessary because while the xml schema may have an element body of "<string></string>"
                        // we do not actually want to create an empty string object to pass to the property. We want
                        // to pass the empty string itself.
                        createdObject = "";
                    }
                    else
                    {
                        Type defaultObjectType = null;

                        // Only constructible member types supply a default type; for others,
                        // CreateParamObject needs m_Type to be set.
                        if (IsTypeConstructible(propertyType))
                        {
                            defaultObjectType = propertyType;
                        }

                        createdObject = CreateParamObject(defaultObjectType, propertyType);
                    }

                    // No object could be created or converted, so nothing is assigned.
                    if (createdObject == null)
                    {
                        LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to create object to set param: " + m_Name + ".");
                        return;
                    }

                    // successfully created the owned object

                    // If the paramType is a subclass of IOptionHandler then 
                    // we should pass it to the OptionHandler for it to be
                    // further configured. We don't need to specially call
                    // ActiveOptions because CreateParamObject should already
                    // have done that for us.

                    if (propInfo != null)
                    {
                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Setting Property [" + propInfo.Name + "] to object [" + createdObject + "].");
                        try
                        {
                            // Setter exceptions are unwrapped and logged with the inner exception,
                            // as in the value path.
                            propInfo.SetValueExt(aTarget, createdObject, null);
                        }
                        catch (TargetInvocationException targetInvocationEx)
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to set parameter [" + propInfo.Name + "] on object [" + aTarget + "] using value [" + createdObject + "].", targetInvocationEx.InnerException);
                        }
                    }
                    else
                    {
                        LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Setting Collection Property [" + methodInfo.Name + "] to object [" + createdObject + "].");

                        try
                        {
                            // The created object is passed as the single argument of the method
                            // found earlier.
                            methodInfo.Invoke(aTarget, new object[] { createdObject });
                        }
                        catch (TargetInvocationException targetInvocationEx)
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Failed to set parameter [" + methodInfo.Name + "] on object [" + aTarget + "] using value [" + createdObject + "].", targetInvocationEx.InnerException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serialized pair of class names: the class being rendered and the IObjectRenderer that
        /// renders it.
        /// </summary>
        [System.Serializable]
        public class RendererConfig
        {
            #region Serialize

            public string m_RenderedClass;
            public string m_RenderingClass;

            #endregion

            /// <summary>
            /// Creates the renderer by class name with IObjectRenderer as the required supertype
            /// and null as the fallback, then maps the rendered type to it in the hierarchy's
            /// RendererMap.
            /// </summary>
            internal void Configure(UnityEditorConfigurator aConfigurator, ILoggerRepository aRepository)
            {
                LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Rendering class [" + m_RenderingClass + "], Rendered class [" + m_RenderedClass + "].");
                var renderer = (IObjectRenderer)OptionConverter.InstantiateByClassName(m_RenderingClass, typeof(IObjectRenderer), null);
                if (renderer == null)
                {
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Could not instantiate renderer [" + m_RenderingClass + "].");
                }

                // The rendered type is resolved with throwOnError and ignoreCase; an exception
                // from that lookup or from Put is logged and this entry is skipped.
                try
                {
                    var repo = aRepository as log4net.Repository.Hierarchy.Hierarchy;
                    repo.RendererMap.Put(log4net.Util.SystemInfo.GetTypeFromString(m_RenderedClass, true, true), renderer);
                }
                catch (Exception e)
                {
                    LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Could not find class [" + m_RenderedClass + "].", e);
                    return;
                }
            }
        }

        /// <summary>
        /// Serialized settings for the root logger: level, params and the names of its appenders.
        /// </summary>
        [System.Serializable]
        public class RootConfig
        {
            #region Serialize

            public LevelValues m_Level = LevelValues.Undefined;
            public List<Param> m_Params = new List<Param>();
            public List<string> m_AppenderRefs = new List<string>();

            #endregion

            /// <summary>
            /// ORs over every entry without stopping early. Example: ["", "Console"] gives true,
            /// while [] or [""] gives false.
            /// </summary>
            private bool SomeAppendersAreReferenced()
            {
                bool retVal = false;

                foreach (string appenderRef in m_AppenderRefs)
                {
                    retVal |= !string.IsNullOrEmpty(appenderRef);
                }

                return retVal;
            }
            /// <summary>
            /// True when at least one param has a non-empty name.
            /// </summary>
            private bool SomeParamsAreDefined()
            {
                bool retVal = false;

                foreach (Param param in m_Params)
                {
                    retVal |= param.IsDefined();
                }

                return retVal;
            }

            /// <summary>
            /// A root counts as configured if it has a defined level, any non-empty appender name
            /// or any named param; InternalConfigure skips it otherwise.
            /// </summary>
            public bool IsDefined()
            {
                return
                    LevelExtensions.IsDefined(m_Level) ||
                    SomeAppendersAreReferenced() ||
                    SomeParamsAreDefined();
            }

            /// <summary>
            /// Configures the hierarchy's root logger under a lock. Unlike LoggerConfig, params are
            /// applied before the appenders are attached, and ActivateOptions is called at the end
            /// if the root implements IOptionHandler.
            /// </summary>
            internal void Configure(UnityEditorConfigurator aConfigurator, ILoggerRepository aRepository)
            {
                // Configure the hierarchy

                var h = aRepository as log4net.Repository.Hierarchy.Hierarchy;
                var root = h.Root;

                // Used only in debug and error text.
                string loggerName = "root";

                lock (root)
                {
                    // Remove all previously configured appenders.
                    root.RemoveAllAppenders();

                    // The fallback to All only feeds the debug message; root.Level changes only
                    // when m_Level is defined.
                    LevelValues levelV = m_Level.IsDefined() ? m_Level : LevelValues.All;
                    Level level = levelV.ToLevel();
                    LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Logger [" + loggerName + "] Level string is [" + level.DisplayName + "].");
                    if (m_Level.IsDefined())
                    {
                        root.Level = level;
                    }

                    // Lastly set the hierarchy params

                    foreach (Param param in m_Params)
                    {
                        param.SetOnTarget(root, aRepository);
                    }

                    // Handle the hierarchy appenders

                    foreach (string appenderRef in m_AppenderRefs)
                    {
                        // Appenders looked up here enter the shared bag, so loggers processed
                        // afterwards get the same instances.
                        IAppender appender = aConfigurator.FindAppenderByReference(appenderRef, aRepository);
                        if (appender != null)
                        {
                            LogLog.Debug(m_DeclaringType, "UnityEditorConfigurator: Adding appender named [" + appenderRef + "] to logger [" + loggerName + "].");
                            root.AddAppender(appender);
                        }
                        else
                        {
                            LogLog.Error(m_DeclaringType, "UnityEditorConfigurator: Appender named [" + appenderRef + "] not found.");
                        }
                    }

                    // Activate the configuration for the option handler child objects (appenders)

                    var optionHandler = root as IOptionHandler;
                    if (optionHandler != null)
                    {
                        optionHandler.ActivateOptions();
                    }
                }
            }
        }

        #region Serialize

        /// <summary>
        /// Undefined values for debug, update mode and threshold leave the corresponding repository
        /// settings as they are.
        /// </summary>
        public TriStateBool m_Debug = TriStateBool.Undefined;
        public ConfigUpdateMode m_Update = ConfigUpdateMode.Undefined;
        public LevelValues m_Threshold = LevelValues.Undefined;

        /// <summary>
        /// Used internally to accumulate the repository-wide logger configs.
        /// </summary>
        public RootConfig m_Root = new RootConfig();

        /// <summary>
        /// Used internally to accumulate the renderer configs.
        /// </summary>
        public List<RendererConfig> m_Renderers = new List<RendererConfig>();

        /// <summary>
        /// Used internally to accumulate the logger configs.
        /// </summary>
        public List<LoggerConfig> m_Loggers = new List<LoggerConfig>();

        /// <summary>
        /// Used internally to accumulate the appender configs.
        /// </summary>
        public List<AppenderConfig> m_Appenders = new List<AppenderConfig>();

        /// <summary>
        /// Used internally to accumulate the repository-wide params (that is 
        /// the properties defined as children of the log4net element).
        /// </summary>
        public List<Param> m_Params = new List<Param>();

        #endregion

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // Called after Unity loads the object's serialized data, so console forwarding starts
            // as soon as an instance is loaded, even before Init applies any configuration.
            StartListeningToUnityNativeMessages();
        }

        /// <summary>
        /// Nothing needs preparing before Unity writes the public fields.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }
    }
}
