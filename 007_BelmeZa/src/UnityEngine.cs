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

namespace BelmeZa
{
	/// <summary>
	/// Marks the class that CustomLogsSetup instantiates. Only one such class is used, so marking
	/// several makes the choice depend on scan order.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
	public class LogsConfigAttribute : Attribute
	{
	}

	[AllalorManager]
	internal class LogsInitializationManager : MonoBehaviour
	{
		public UnityEditorConfigurator m_LogsConfiguration;

		/// <summary>
		/// Applies the assigned configuration when the component awakes. If none is assigned,
		/// nothing happens.
		/// </summary>
		private void Awake()
		{
			if (m_LogsConfiguration != null)
			{
				Debug.LoadConfig(m_LogsConfiguration);
			}
		}
	}

	public static class UnityEngineObjectExtensions
	{
		#region FullDescription(UnityEngine.Object)
		/// <summary>
		/// Braces are doubled because they are literal characters in a format string. The content
		/// is indented one level deeper than the closing brace. Example: level 0 gives the opening
		/// brace, a newline, fields prefixed by one tab, a newline, and then the closing brace.
		/// </summary>
		public static string FullDescription(this UnityEngine.Object aObj, int aIndentLevel = 0)
		{
			if (aObj == null)
			{
				// A null object produces a one-line marker instead of throwing. Unity's == also
				// treats destroyed objects as null here.
				return string.Format("{{({0}) null}}", typeof(UnityEngine.Object));
			}

			return string.Format("{{\n{1}\n{0}}}",
							 Indentation(aIndentLevel),
							 PartialDescription(aObj, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.Object aObj, int aIndentLevel = 0)
		{
			if (aObj == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.Object));
			}

			// {3:X8} prints the same instance ID in hex, padded to 8 digits. Negative IDs appear
			// in two's complement form, for example -2 prints as FFFFFFFE.
			return string.Format(
				"{0}name: \"{1}\",\n{0}type: {2},\n{0}instanceID: {3} (0x{3:X8}),\n{0}hideFlags: {4}",
				Indentation(aIndentLevel),
				aObj.name,
				aObj.GetType(),
				aObj.GetInstanceID(),
				aObj.hideFlags);
		}
		#endregion
		#region FullDescription(UnityEngine.GameObject)
		public static string FullDescription(this UnityEngine.GameObject aGmObj, int aIndentLevel = 0)
		{
			if (aGmObj == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.GameObject));
			}

			return string.Format("{{\n{1}\n{0}}}",
				Indentation(aIndentLevel),
				PartialDescription(aGmObj, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.GameObject aGmObj, int aIndentLevel = 0)
		{
			if (aGmObj == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.GameObject));
			}

			// Each component is described one level deeper than the GameObject's own fields.
			var pComponents = aGmObj.GetComponents<Component>();
			string[] pAllComponetsByFullDescription;
			if (pComponents != null)
			{
				pAllComponetsByFullDescription = new string[pComponents.Length];
				for (var i = 0; i < pComponents.Length; i++)
				{
					pAllComponetsByFullDescription[i] = FullDescription(pComponents[i], aIndentLevel + 1);
				}
			}
			else
			{
				pAllComponetsByFullDescription = new string[0];
			}


			return string.Format(
				"{1},\n{0}activeInHierarchy: {2},\n{0}activeSelf: {3},\n{0}isStatic:{4},\n{0}layer: {5},\n{0}tag: \"{6}\",\n{0}transform: {7}\n{0}Components: [\n{0}{8}\n{0}]",
				Indentation(aIndentLevel),
				PartialDescription(((UnityEngine.Object)aGmObj), aIndentLevel),
				aGmObj.activeInHierarchy,
				aGmObj.activeSelf,
				aGmObj.isStatic,
				aGmObj.layer,
				aGmObj.tag,
				FullDescription(aGmObj.transform, aIndentLevel),
				Indentation(1) + string.Join(",\n" + Indentation(aIndentLevel + 1), pAllComponetsByFullDescription));
		}
		#endregion
		#region FullDescription(UnityEngine.Component)
		public static string FullDescription(this UnityEngine.Component aCmp, int aIndentLevel = 0)
		{
			if (aCmp == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.Component));
			}

			return string.Format("{{\n{1}\n{0}}}",
				Indentation(aIndentLevel),
				PartialDescription(aCmp, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.Component aCmp, int aIndentLevel = 0)
		{
			if (aCmp == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.Component));
			}

			return PartialDescription(((UnityEngine.Object)aCmp), aIndentLevel);
		}
		#endregion
		#region FullDescription(UnityEngine.Transform)
		public static string FullDescription(this UnityEngine.Transform aTrn, int aIndentLevel = 0)
		{
			if (aTrn == null)
			{
				return string.Format("{{({0}) null}}", typeof(UnityEngine.Transform));
			}

			return string.Format("{{\n{1}\n{0}}}",
				Indentation(aIndentLevel),
				PartialDescription(aTrn, aIndentLevel + 1));
		}

		private static string PartialDescription(this UnityEngine.Transform aTrn, int aIndentLevel = 0)
		{
			if (aTrn == null)
			{
				return string.Format("({0}) null", typeof(UnityEngine.Transform));
			}

			// Children are listed in GetChild index order. Each child's FullDescription includes
			// its own transform, so the recursion continues down every branch.
			var pAllChildrenByFullDescription = new string[aTrn.childCount];
			for (var i = 0; i < pAllChildrenByFullDescription.Length; i++)
			{
				pAllChildrenByFullDescription[i] = FullDescription(aTrn.GetChild(i).gameObject, aIndentLevel + 1);
			}

			return string.Format(
				"{1},\n{0}localPosition: {3}; position: {4}\n{0}localEulerAngles: {5}; eulerAngles: {6}\n{0}localScale: {7}; lossyScale: {8}\n{0}Children: [\n{0}{2}\n{0}]",
				Indentation(aIndentLevel),
				PartialDescription(((UnityEngine.Component)aTrn), aIndentLevel),
				Indentation(1) + string.Join(",\n" + Indentation(aIndentLevel + 1), pAllChildrenByFullDescription),
				aTrn.localPosition,
				aTrn.position,
				aTrn.localEulerAngles,
				aTrn.eulerAngles,
				aTrn.localScale,
				aTrn.lossyScale);
		}
		#endregion

		/// <summary>
		/// Produces one tab per level. A negative level makes the string constructor throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static string Indentation(int aLevel)
		{
			return new string('\t', aLevel);
		}

		/// <summary>
		/// In the editor, DestroyImmediate is used because a deferred Destroy is not allowed in
		/// edit mode. In a player build, the deferred Destroy is used.
		/// </summary>
		public static void Destroy(this UnityEngine.Object aObject)
		{
			if (UnityEngine.Application.isEditor)
				UnityEngine.Object.DestroyImmediate(aObject);
			else
				UnityEngine.Object.Destroy(aObject);
		}
	}

	public interface ILogsConfig
	{
		void Initialize();
	}
}
