using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository;
using log4net.Layout;
using log4net.Config;

using ILogger = log4net.Core.ILogger;
using BelmeZa;
using BelmeZa.Extension.Dotnet;
using ObreVik;

/// <summary>
/// Allows the user to log various information within <see href="http://unity3d.com/">Unity</see>.
/// <para>log4net is integrated to provide greater functionality such as log filtering and log output management.</para>
/// </summary>
/// <seealso cref="log4net"/>
/// <remarks>
/// <para>This is a wrapper for the Unity Editor's <see href="http://docs.unity3d.com/ScriptReference/Debug.html">Debug</see> class; it is compatible with <see href="http://unity3d.com/">Unity</see>.</para>
/// </remarks>
public sealed class Debug
{
	#region Static Fields

	private static ILogger s_Logger;

	/// <summary>
	/// Passed to every log4net Log call as the stack boundary type, so caller location info points
	/// at the code that called Debug rather than at this wrapper.
	/// </summary>
	private static readonly System.Type DECLARING_TYPE = typeof( Debug );

	#endregion


	#region Static Constructor

	/// <summary>
	/// Runs once, before the first use of Debug. The logger is obtained before LoadConfig because
	/// both setup paths write status and failure messages through s_Logger. The ?? keeps any logger
	/// that is already assigned.
	/// </summary>
	static Debug()
	{
		s_Logger = s_Logger ?? log4net.LogManager.GetLogger( typeof( Debug ) ).Logger;
		LoadConfig();
	}

	#endregion


	#region Static Properties

	public static bool developerConsoleVisible
	{
		get { return UnityEngine.Debug.developerConsoleVisible; }
		set { UnityEngine.Debug.developerConsoleVisible = value; }
	}

	public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

	#endregion


	#region Private Functions

	/// <summary>
	/// Used when a UnityEditorConfigurator is supplied. If its Init throws, the default setup is
	/// applied and the logger is fetched again so the failure can be recorded. A null config goes
	/// straight to the default setup.
	/// </summary>
	internal static void LoadConfig(UnityEditorConfigurator aConfig)
	{
		if (aConfig != null)
		{
			try
			{
				aConfig.Init();
			}
			catch (System.Exception ex)
			{
				DefaultLog4NetSetup();
				s_Logger = log4net.LogManager.GetLogger(typeof(Debug)).Logger;
				s_Logger.Log(DECLARING_TYPE, Level.Log4Net_Debug, "UnityEditorConfigurator.Init() has failed. See Unity's editor.log for details.", ex);
			}
		}
		else { DefaultLog4NetSetup(); }
	}

	/// <summary>
	/// A custom ILogsConfig takes priority. The default setup runs only when no custom config was
	/// found or when its Initialize threw.
	/// </summary>
	private static void LoadConfig()
	{
		bool loaded = false;

		try { loaded = CustomLogsSetup(); }
		catch (System.Exception ex)
		{
			// If the custom config throws, the failure is logged and the code falls through to the
			// default setup, so logging still works.
			s_Logger.Log(DECLARING_TYPE, Level.Severe, "ILogsConfig.Initialize() has failed. See Unity's editor.log for details.", ex);
		}

		if (!loaded)
		{
			DefaultLog4NetSetup();
		}
	}

	/// <summary>
	/// Scans every available type and uses only the first one that has LogsConfigAttribute and also
	/// implements ILogsConfig. Returns false when there is no such type. Activator.CreateInstance
	/// needs a public parameterless constructor, and any exception it or Initialize throws goes up
	/// to LoadConfig.
	/// </summary>
	private static bool CustomLogsSetup()
	{
		bool declared = false;
		System.Type logsConfigType = null;

		foreach (TypeItem typeItem in ReflectionUtil.AvailableTypes())
		{
			// Types whose loading failed are skipped, so one broken assembly does not stop the
			// search.
			if (typeItem.loaderException != null)
				continue;

			object[] attributes = typeItem.type.GetCustomAttributes(typeof(LogsConfigAttribute), false);

			// Both conditions are required. A type that has the attribute but does not implement
			// the interface is ignored.
			if (attributes != null && attributes.Length > 0
				&& typeItem.type.GetInterface(typeof(ILogsConfig).ToString()) != null)
			{
				logsConfigType = typeItem.type;
				break;
			}
		}

		if (logsConfigType != null)
		{
			var config = Activator.CreateInstance (logsConfigType) as ILogsConfig;
			config.Initialize();
			declared = true;
		}

		return declared;
	}

	/// <summary>
	/// Does nothing when the repository of this assembly is already configured, so a custom or
	/// earlier configuration is never overwritten. Calling it more than once therefore has no
	/// further effect.
	/// </summary>
	private static void DefaultLog4NetSetup()
	{
		log4net.Repository.ILoggerRepository pRepo = log4net.LogManager.GetRepository(typeof(Debug).GetAssemblyExt());
		
		if (!pRepo.Configured)
		{
			// log4net requires ActivateOptions after the properties are set and before use. That
			// is why each layout and each appender is activated only after it is configured.
			PatternLayout pPatternLayout = new PatternLayout();
			pPatternLayout.ConversionPattern = "* %-4timestamp [%thread] %-5level %logger - %message%newline";
			pPatternLayout.ActivateOptions();
			UnityDebugAppender pDebugAppender = new UnityDebugAppender();
			pDebugAppender.Name = "DefaultUnityDebugAppender";
			pDebugAppender.Threshold = Level.All;
			pDebugAppender.Layout = pPatternLayout;
			pDebugAppender.ActivateOptions();
			
			// Each appender gets its own layout instance, with the same pattern.
			PatternLayout pPatternLayout2 = new PatternLayout();
			pPatternLayout2.ConversionPattern = "* %-4timestamp [%thread] %-5level %logger - %message%newline";
			pPatternLayout2.ActivateOptions();
			ConsolePlusAppender pConsoleAppender = new ConsolePlusAppender();
			pConsoleAppender.Name = "DefaultConsolePlusAppender";
			pConsoleAppender.Threshold = Level.All;
			pConsoleAppender.Layout = pPatternLayout2;
			pConsoleAppender.FixLocationInfo = true;
			pConsoleAppender.ActivateOptions();
			
			// Attaches both appenders to the repository of this assembly. After this,
			// pRepo.Configured is true.
			BasicConfigurator.Configure(pRepo, pDebugAppender, pConsoleAppender);
			s_Logger.Log(DECLARING_TYPE, Level.Info, "Using default log4net configuration.", null);
		}
	}

	#endregion
	

	#region Public Functions
	#region Unity Functions
	
	/// <summary>
	/// Draws a line between specified start and end points.
	/// </summary>
	[Conditional( "LOG_INFO" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_ALL" )]
	public static void DrawLine( Vector3 aStart, Vector3 aEnd, Color aColor, float aDuration, bool aDepthTest )
	{
		UnityEngine.Debug.DrawLine( aStart, aEnd, aColor, aDuration, aDepthTest );
	}

	/// <summary>
	/// Draws a line between specified start and end points.
	/// </summary>
	[Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" ), Conditional( "LOG_ALL" )]
	public static void DrawLine( Vector3 aStart, Vector3 aEnd, Color aColor, float aDuration )
	{
		UnityEngine.Debug.DrawLine( aStart, aEnd, aColor, aDuration );
	}

	/// <summary>
	/// Draws a line between specified start and end points.
	/// </summary>
	[Conditional( "LOG_DEBUG" ), Conditional( "LOG_ALL" ), Conditional( "LOG_INFO" )]
	public static void DrawLine( Vector3 aStart, Vector3 aEnd, Color aColor )
	{
		UnityEngine.Debug.DrawLine( aStart, aEnd, aColor );
	}

	/// <summary>
	/// Draws a line between specified start and end points.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_INFO" ), Conditional( "LOG_DEBUG" )]
	public static void DrawLine( Vector3 aStart, Vector3 aEnd )
	{
		UnityEngine.Debug.DrawLine( aStart, aEnd );
	}

	/// <summary>
	/// Draws a line starting at start and going in direction dir with length magnitude(dir).
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" )]
	public static void DrawRay( Vector3 aStart, Vector3 aDir, Color aColor, float aDuration )
	{
		UnityEngine.Debug.DrawRay( aStart, aDir, aColor, aDuration );
	}

	/// <summary>
	/// Draws a line starting at start and going in direction dir with length magnitude(dir).
	/// </summary>
	[Conditional( "LOG_INFO" ), Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" )]
	public static void DrawRay( Vector3 aStart, Vector3 aDir, Color aColor )
	{
		UnityEngine.Debug.DrawRay( aStart, aDir, aColor );
	}

	/// <summary>
	/// Draws a line starting at start and going in direction dir with length magnitude(dir).
	/// </summary>
	[Conditional( "LOG_INFO" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_ALL" )]
	public static void DrawRay( Vector3 aStart, Vector3 aDir )
	{
		UnityEngine.Debug.DrawRay( aStart, aDir );
	}

	/// <summary>
	/// Draws a line starting at start and going in direction dir with length magnitude(dir).
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" )]
	public static void DrawRay( Vector3 aStart, Vector3 aDir, Color aColor, float aDuration, bool aDepthTest )
	{
		UnityEngine.Debug.DrawRay( aStart, aDir, aColor, aDuration, aDepthTest );
	}
	#endregion
	
	#region Implemented Functions

	/// <summary>
	/// Logs a message to the Unity console, with Debug log level.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" )]
	public static void Log( object aMessage )
	{
		s_Logger.Log( DECLARING_TYPE, Level.Debug, aMessage, null );
	}

	/// <summary>
	/// Logs a message to the Unity console.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" )]
	public static void Log( object aMessage, UnityEngine.Object aContext )
	{
		// The context object is wrapped together with the message so that an appender can recover
		// it.
		s_Logger.Log( DECLARING_TYPE, Level.Debug, new LogMessageWithContext( aMessage, aContext ), null );
	}
	
	/// <summary>
	/// A variant of <see cref="Debug.Log(object)">Debug.Log()</see> that logs an error message with an exception object.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_ERROR" ), Conditional( "LOG_FATAL" ), Conditional( "LOG_INFO" ), Conditional( "LOG_WARN" )]
	public static void LogException( System.Exception aException )
	{
		// The exception's Message becomes the log text. The exception itself is passed along so
		// appenders can render its stack trace. A null aException throws NullReferenceException
		// here.
		s_Logger.Log( DECLARING_TYPE, Level.Error, aException.Message, aException );
	}
	
	/// <summary>
	/// A variant of <see cref="Debug.Log(object)">Debug.Log()</see> that logs an error message with an exception, and the context of the error.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_ERROR" ), Conditional( "LOG_FATAL" ), Conditional( "LOG_INFO" ), Conditional( "LOG_WARN" )]
	public static void LogException( System.Exception aException, UnityEngine.Object aContext )
	{
		s_Logger.Log( DECLARING_TYPE, Level.Error, new LogMessageWithContext( aException.Message, aContext ), aException );
	}

	/// <summary>
	/// Logs a message to the Unity console, with Warn log level.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" ), Conditional( "LOG_WARN" )]
	public static void LogWarning( object aMessage )
	{
		s_Logger.Log( DECLARING_TYPE, Level.Warn, aMessage, null );
	}

	/// <summary>
	/// Logs a message to the Unity console with context.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" ), Conditional( "LOG_WARN" )]
	public static void LogWarning( object aMessage, UnityEngine.Object aContext )
	{
		s_Logger.Log( DECLARING_TYPE, Level.Warn, new LogMessageWithContext( aMessage, aContext ), null );
	}
	
	/// <summary>
	/// Logs a message to the Unity console, with Error log level.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_ERROR" ), Conditional( "LOG_FATAL" ), Conditional( "LOG_INFO" ), Conditional( "LOG_WARN" )]
	public static void LogError( object aMessage )
	{
		s_Logger.Log( DECLARING_TYPE, Level.Error, aMessage, null );
	}

	/// <summary>
	/// Logs a message to the Unity console with context.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_ERROR" ), Conditional( "LOG_FATAL" ), Conditional( "LOG_INFO" ), Conditional( "LOG_WARN" )]
	public static void LogError( object aMessage, UnityEngine.Object aContext )
	{
		s_Logger.Log( DECLARING_TYPE, Level.Error, new LogMessageWithContext( aMessage, aContext ), null );
	}
	
	/// <summary>
	/// Pauses the editor.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" )]
	public static void Break()
	{
		UnityEngine.Debug.Break();
	}
	
	/// <summary>
	/// Clears developer console.
	/// </summary>
	[Conditional( "LOG_ALL" ), Conditional( "LOG_DEBUG" ), Conditional( "LOG_INFO" )]
	public static void ClearDeveloperConsole()
	{
		UnityEngine.Debug.ClearDeveloperConsole();
	}
	#endregion
	#endregion


	#region BelmeZa Functions

	public static LogWrapper GetLogger(string aName)
	{
		return new LogWrapper( log4net.LogManager.GetLogger( typeof( Debug ).GetAssemblyExt(), aName ) );
	}

	public static LogWrapper GetLogger(string aRepository, string aName)
	{
		return new LogWrapper( log4net.LogManager.GetLogger( aRepository, aName ) );
	}

	public static LogWrapper GetLogger(Assembly aRepositoryAssembly, string aName)
	{
		return new LogWrapper( log4net.LogManager.GetLogger( aRepositoryAssembly, aName ) );
	}

	public static LogWrapper GetLogger(System.Type aType)
	{
		return new LogWrapper( log4net.LogManager.GetLogger( aType ) );
	}

	public static LogWrapper GetLogger(string aRepository, System.Type aType)
	{
		return new LogWrapper( log4net.LogManager.GetLogger( aRepository, aType ) );
	}

	public static LogWrapper GetLogger(Assembly aRepositoryAssembly, System.Type aType)
	{
		return new LogWrapper( log4net.LogManager.GetLogger( aRepositoryAssembly, aType ) );
	}

	#endregion


	#region Internal Functions

	/// <summary>
	/// Unlike GetLogger(string), this overload uses log4net's own repository choice instead of the
	/// repository of this assembly.
	/// </summary>
	internal static InternalLogWrapper GetInternalLogger(string aName)
	{
		return new DefaultLogWrapper( log4net.LogManager.GetLogger( aName ) );
	}

	internal static InternalLogWrapper GetInternalLogger(string aRepository, string aName)
	{
		return new DefaultLogWrapper( log4net.LogManager.GetLogger( aRepository, aName ) );
	}

	internal static InternalLogWrapper GetInternalLogger(Assembly aRepositoryAssembly, string aName)
	{
		return new DefaultLogWrapper( log4net.LogManager.GetLogger( aRepositoryAssembly, aName ) );
	}

	internal static InternalLogWrapper GetInternalLogger(System.Type aType)
	{
		return new DefaultLogWrapper( log4net.LogManager.GetLogger( aType ) );
	}

	internal static InternalLogWrapper GetInternalLogger(string aRepository, System.Type aType)
	{
		return new DefaultLogWrapper( log4net.LogManager.GetLogger( aRepository, aType ) );
	}
	
	internal static InternalLogWrapper GetInternalLogger(Assembly aRepositoryAssembly, System.Type aType)
	{
		return new DefaultLogWrapper( log4net.LogManager.GetLogger( aRepositoryAssembly, aType ) );
	}
	
	/// <summary>
	/// Builds a logger name from the assembly name and the name of <paramref name="aType"/>,
	/// appending <paramref name="aName"/> when it is not empty.
	/// </summary>
	internal static string GenerateLoggerName(System.Type aType, string aName = "")
	{
		string typeFullName;
		try { typeFullName = aType.GetAssemblyExt().GetName().Name + "." + aType.Name; }
		catch { typeFullName = aType.Name; }

		return typeFullName + (String.IsNullOrEmpty(aName) ? "": "."+aName);
	}

	#endregion
}
