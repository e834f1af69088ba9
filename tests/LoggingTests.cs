// The game defines LOG_ALL (as Unity's scripting symbols do); without it the calls to Debug.Log* and LogWrapper are compiled out.
#define LOG_ALL
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using BelmeZa;
using ILogger = BelmeZa.CommonInterface.Common.ILogger;
using log4net;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using Xunit;

/// <summary>
/// The logging jobs: the global Debug on log4net, its wrappers, the configurator asset and
/// the engine console. Each test reads what the engine stand-in printed on Console.Out.
/// </summary>
public class LoggingTests : IDisposable
{
	#region Helpers
	/// <summary>
	/// The assembly holding the global Debug; repositories are looked up by it, so the tests and
	/// the project share one.
	/// </summary>
	private static readonly Assembly s_Project = typeof(Debug).Assembly;
	/// <summary>
	/// Reached by name through reflection; AddComponent and GetField below use this Type.
	/// </summary>
	private static readonly Type s_ManagerType = s_Project.GetType("BelmeZa.LogsInitializationManager");
	private readonly TextWriter m_OldOut = Console.Out;
	private readonly StringWriter m_Out = new StringWriter();

	public LoggingTests()
	{
		UnityEngine.Player.Reset();
		Console.SetOut(m_Out);
	}

	/// <summary>
	/// Leaves logging as the global Debug's first use sets it up, and the engine's messages no
	/// longer forwarded into log4net, for the tests that follow.
	/// </summary>
	public void Dispose()
	{
		UnityEngine.Player.Reset();
		MethodInfo lForward = typeof(UnityEditorConfigurator).GetMethod("OnUnityEngineDebugLog", BindingFlags.NonPublic | BindingFlags.Static);
		// Removing a delegate to a static method matches by method, so this undoes the
		// configurator's own subscription.
		UnityEngine.Application.logMessageReceived -= (UnityEngine.Application.LogCallback)Delegate.CreateDelegate(typeof(UnityEngine.Application.LogCallback), lForward);
		FreshRepository();
		// Calls Debug's non-public LoadConfig with a null configurator on the freshly reset
		// repository.
		typeof(Debug).GetMethod("LoadConfig", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(UnityEditorConfigurator) }, null).Invoke(null, new object[] { null });
		Console.SetOut(m_OldOut);
	}

	/// <summary>
	/// The non-empty lines printed since the last call.
	/// </summary>
	private List<string> Printed()
	{
		string lText = m_Out.ToString();
		// Clearing the builder makes each call return only new output.
		m_Out.GetStringBuilder().Clear();
		return Lines(lText);
	}

	private static List<string> Lines(string aText)
	{
		// Splits on \n, trims a trailing \r and drops empty lines, so both line-end styles compare
		// alike.
		return aText.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
	}

	/// <summary>
	/// The project's log4net repository with nothing configured, after the global Debug's first use
	/// (which configures it) has run.
	/// </summary>
	private static ILoggerRepository FreshRepository()
	{
		// Forces Debug's static constructor to run now, at most once, so its setup happens before
		// the reset and not after it.
		RuntimeHelpers.RunClassConstructor(typeof(Debug).TypeHandle);
		ILoggerRepository lRepo = LogManager.GetRepository(s_Project);
		lRepo.ResetConfiguration();
		return lRepo;
	}

	/// <summary>
	/// Root logs at aLevel to an engine console appender with aPattern.
	/// </summary>
	private static void ConfigureConsole(string aPattern, Level aLevel)
	{
		ILoggerRepository lRepo = FreshRepository();
		PatternLayout lLayout = new PatternLayout(aPattern);
		UnityDebugAppender lAppender = new UnityDebugAppender { Layout = lLayout };
		// log4net appenders need ActivateOptions after their options, such as Layout, are set.
		lAppender.ActivateOptions();
		// BasicConfigurator attaches the appender to the root logger.
		BasicConfigurator.Configure(lRepo, lAppender);
		((Hierarchy)lRepo).Root.Level = aLevel;
	}

	/// <summary>
	/// Runs aBody in a new application domain, where nothing has used the global Debug yet, and
	/// returns what it left under "out".
	/// </summary>
	private static string InFreshDomain(CrossAppDomainDelegate aBody, bool aFailing = false)
	{
		// The new domain reuses this domain's setup to load the same assemblies, but its static
		// state, Debug's included, starts fresh.
		AppDomain lDomain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
		try
		{
			// Read back by CustomSetup through domain data.
			lDomain.SetData("failing", aFailing);
			lDomain.DoCallBack(aBody);
			// The body must leave its string under "out"; the finally unloads the domain even if
			// DoCallBack throws.
			return (string)lDomain.GetData("out");
		}
		finally
		{
			AppDomain.Unload(lDomain);
		}
	}

	private static UnityEditorConfigurator.Param Param(string aName, string aValue)
	{
		return new UnityEditorConfigurator.Param { m_Name = aName, m_Value = aValue };
	}

	/// <summary>
	/// A configurator asset as filled in the inspector: root at Debug to one engine console appender.
	/// </summary>
	private static UnityEditorConfigurator ConsoleConfigurator(string aPattern)
	{
		UnityEditorConfigurator lConfig = UnityEngine.ScriptableObject.CreateInstance<UnityEditorConfigurator>();
		// Root at LevelValues.Debug; the appender ref names the appender added below.
		lConfig.m_Root.m_Level = LevelValues.Debug;
		lConfig.m_Root.m_AppenderRefs.Add("Console");
		UnityEditorConfigurator.AppenderConfig lAppender = new UnityEditorConfigurator.AppenderConfig { m_Name = "Console", m_Type = typeof(UnityDebugAppender).FullName };
		lAppender.m_Layout.m_Type = typeof(PatternLayout).FullName;
		lAppender.m_Layout.m_Params.Add(Param("ConversionPattern", aPattern));
		lConfig.m_Appenders.Add(lAppender);
		return lConfig;
	}
	#endregion

	#region Debug, first use
	/// <summary>
	/// Runs in a fresh domain: every Debug.Log* form once, the console and the ConsolePlus events.
	/// </summary>
	private static void LogEveryFormBody()
	{
		StringWriter lOut = new StringWriter();
		// Console.Out here is the fresh domain's own, so only this domain's output is captured.
		Console.SetOut(lOut);
		List<string> lEvents = new List<string>();
		// Each event is recorded as level index, calling class.method and message, to check the
		// caller the logs report.
		Log4NetListener.OnLoggingEvent += (aSender, aEvent) => lEvents.Add(aEvent.LevelIndex + "|" + aEvent.LocationInformation.ClassName + "." + aEvent.LocationInformation.MethodName + "|" + aEvent.RenderedMessage);
		UnityEngine.GameObject lContext = new UnityEngine.GameObject("Context");

		Debug.Log("one");
		Debug.Log("two", lContext);
		Debug.LogWarning("three");
		Debug.LogWarning("four", lContext);
		Debug.LogError("five");
		Debug.LogError("six", lContext);
		Debug.LogException(new InvalidOperationException("seven"));
		Debug.LogException(new InvalidOperationException("eight"), lContext);

		// Output, the "#EVENTS" marker, the events, then "#NAMES" and the logger names, so the
		// test can split the three.
		AppDomain.CurrentDomain.SetData("out", lOut + "#EVENTS\n" + string.Join("\n", lEvents) + "\n#NAMES " + string.Join(",", Log4NetListener.GetLoggerNames()));
	}

	[Fact]
	public void DebugLogsEveryFormToTheConsoleAndConsolePlusWithTheDefaultSetup()
	{
		// Part 0 is console text; part 1 holds the events followed by the names section.
		string[] lParts = InFreshDomain(LogEveryFormBody).Split(new[] { "#EVENTS\n" }, StringSplitOptions.None);
		List<string> lConsole = Lines(lParts[0]);
		List<string> lEvents = Lines(lParts[1]);

		// Each console line is "* ", a number, a bracketed word, then the level padded to five,
		// the logger Debug and the message.
		Assert.Contains(lConsole, l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^\* \d+ *\[\w+\] INFO  Debug - Using default log4net configuration\.$"));
		string[] lExpected = { "DEBUG Debug - one", "DEBUG Debug - two", "WARN  Debug - three", "WARN  Debug - four", "ERROR Debug - five", "ERROR Debug - six", "ERROR Debug - seven", "ERROR Debug - eight" };
		foreach (string lLine in lExpected)
		{
			// Single: each message appears exactly once, so no form logs twice.
			Assert.Single(lConsole, l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^\* \d+ *\[\w+\] " + lLine + "$"));
		}
		// The exception forms also print the exception text.
		Assert.Contains(lConsole, l => l.Contains("System.InvalidOperationException: eight"));

		string lWhere = "|" + typeof(LoggingTests).FullName + "." + nameof(LogEveryFormBody) + "|";
		string[] lLevels = { "Info", "Debug", "Debug", "Warn", "Warn", "Error", "Error", "Error", "Error" };
		string[] lMessages = { "Using default log4net configuration.", "one", "two", "three", "four", "five", "six", "seven", "eight" };
		// Only events whose caller is LogEveryFormBody are kept: the default-setup notice, then
		// the eight calls in order.
		List<string> lOwn = lEvents.Where(e => e.Contains(lWhere)).ToList();
		Assert.Equal(lMessages.Select((m, i) => lLevels[i] + lWhere + m), lOwn);
		// The logger names include Debug.
		Assert.Contains("Debug", lParts[1].Split(new[] { "#NAMES " }, StringSplitOptions.None)[1].Split(','));
	}
	#endregion

	#region Custom logs config
	/// <summary>
	/// What the emitted [LogsConfig] class's Initialize runs; it throws when the domain is told "failing".
	/// </summary>
	public static void CustomSetup()
	{
		// Set by InFreshDomain's aFailing.
		if ((bool)AppDomain.CurrentDomain.GetData("failing"))
		{
			throw new InvalidOperationException("broken logs config");
		}
		PatternLayout lLayout = new PatternLayout("custom %level %message");
		UnityDebugAppender lAppender = new UnityDebugAppender { Layout = lLayout };
		lAppender.ActivateOptions();
		BasicConfigurator.Configure(LogManager.GetRepository(s_Project), lAppender);
	}

	/// <summary>
	/// Runs in a fresh domain: declares a game's [LogsConfig] class, then uses Debug.
	/// </summary>
	private static void CustomConfigBody()
	{
		StringWriter lOut = new StringWriter();
		Console.SetOut(lOut);
		// Emits a public class marked [LogsConfig] whose ILogsConfig.Initialize calls CustomSetup;
		// CreateType finishes it before the first Debug call, which the test expects to pick it
		// up.
		ModuleBuilder lModule = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("GameLogsConfig"), AssemblyBuilderAccess.Run).DefineDynamicModule("GameLogsConfig");
		TypeBuilder lType = lModule.DefineType("GameLogsConfig", TypeAttributes.Public | TypeAttributes.Class, typeof(object), new[] { typeof(ILogsConfig) });
		lType.SetCustomAttribute(new CustomAttributeBuilder(typeof(LogsConfigAttribute).GetConstructor(Type.EmptyTypes), new object[0]));
		lType.DefineDefaultConstructor(MethodAttributes.Public);
		// Virtual, Final and NewSlot shape the method as an interface implementation;
		// DefineMethodOverride binds it to ILogsConfig.Initialize.
		MethodBuilder lInit = lType.DefineMethod("Initialize", MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot, typeof(void), Type.EmptyTypes);
		ILGenerator lIl = lInit.GetILGenerator();
		lIl.Emit(OpCodes.Call, typeof(LoggingTests).GetMethod(nameof(CustomSetup)));
		lIl.Emit(OpCodes.Ret);
		lType.DefineMethodOverride(lInit, typeof(ILogsConfig).GetMethod("Initialize"));
		lType.CreateType();

		Debug.LogWarning("hello");

		AppDomain.CurrentDomain.SetData("out", lOut.ToString());
	}

	[Fact]
	public void ALogsConfigClassReplacesTheDefaultSetupUnlessItThrows()
	{
		// Custom setup: just the pattern's output, with no default-setup notice.
		Assert.Equal(new[] { "custom WARN hello" }, Lines(InFreshDomain(CustomConfigBody)));

		// With the flag set, Initialize throws and Debug falls back: the default notice, then the
		// warning.
		List<string> lFallback = Lines(InFreshDomain(CustomConfigBody, true));
		Assert.Equal(2, lFallback.Count);
		Assert.EndsWith("INFO  Debug - Using default log4net configuration.", lFallback[0]);
		Assert.EndsWith("WARN  Debug - hello", lFallback[1]);
	}
	#endregion

	#region Loggers and levels
	[Fact]
	public void LoggersObeyTheConfiguredLevelAndReportTheirCaller()
	{
		// Root at Warn drops the Info calls; %class.%method must name this test method for every
		// wrapper, not the wrapper itself.
		ConfigureConsole("%level %logger %class.%method: %message", Level.Warn);
		string lWhere = typeof(LoggingTests).FullName + "." + nameof(LoggersObeyTheConfiguredLevelAndReportTheirCaller) + ": ";
		// The non-public GetInternalLogger is picked out by its single string parameter.
		MethodInfo lGetInternal = typeof(Debug).GetMethod("GetInternalLogger", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string) }, null);

		LogWrapper lLogger = Debug.GetLogger("Game");
		lLogger.Info("hidden");
		lLogger.Warn("shown");
		InternalLogWrapper lInternal = (InternalLogWrapper)lGetInternal.Invoke(null, new object[] { "Internal" });
		lInternal.Info("hidden");
		lInternal.Error("shown too");
		ILogger lIgloo = new LoggerIgloo("Launcher");
		lIgloo.Log("hidden", null);
		lIgloo.Warn("warned");

		Assert.Equal(new[] { "WARN Game " + lWhere + "shown", "ERROR Internal " + lWhere + "shown too", "WARN Launcher " + lWhere + "warned" }, Printed());

		((Hierarchy)LogManager.GetRepository(s_Project)).Root.Level = Level.Debug;
		lIgloo.Log("instantiating", new UnityEngine.GameObject("Manager"));
		Assert.Equal(new[] { "DEBUG Launcher " + lWhere + "instantiating" }, Printed());
	}

	[Fact]
	public void UnityLogWrapperWritesStraightToTheEngineConsole()
	{
		// log4net is emptied, so every line seen here came through the wrappers' own engine calls.
		FreshRepository();
		List<string> lTypes = new List<string>();
		UnityEngine.Application.LogCallback lListener = (aText, aStack, aType) => lTypes.Add(aType + " " + aText);
		UnityEngine.Application.logMessageReceived += lListener;
		try
		{
			new UnityLogWrapper("Cheats").Warn("low fuel");
			new UnityLogWrapper("Engine").Error("bad state", new InvalidOperationException("engine stalled"));
			ILogger lLogger = new LoggerUnity();
			lLogger.Log("opened", new UnityEngine.GameObject("Panel"));
			lLogger.Error("no display");
		}
		finally
		{
			UnityEngine.Application.logMessageReceived -= lListener;
		}

		// Each entry is the LogType then the text: level padded to five, logger name (empty for
		// LoggerUnity), "[]" and message, with any exception on a new line.
		Assert.Equal(new[] { "Warning WARN  Cheats [] low fuel", "Error ERROR Engine [] bad state\nSystem.InvalidOperationException: engine stalled", "Log DEBUG  [] opened", "Error ERROR  [] no display" }, lTypes);
		Assert.Contains(Printed(), l => l.Contains("WARN  Cheats [] low fuel"));
	}

	[Fact]
	public void LongEntriesReachTheConsoleInPieces()
	{
		ConfigureConsole("%message", Level.All);
		// 400 lines of 100 characters make 40,000 characters.
		string lLine = new string('x', 99) + "\n";
		string lText = string.Concat(Enumerable.Repeat(lLine, 400));
		List<string> lPieces = new List<string>();
		UnityEngine.Application.LogCallback lListener = (aText, aStack, aType) => lPieces.Add(aText);
		UnityEngine.Application.logMessageReceived += lListener;
		try
		{
			Debug.GetLogger("Long").Info(lText);
		}
		finally
		{
			UnityEngine.Application.logMessageReceived -= lListener;
		}

		Assert.True(lPieces.Count > 1);
		// Each piece fits MAX_MESSAGE_LENGTH and ends at a line break, and the pieces joined give
		// the text back unchanged.
		Assert.All(lPieces, p => Assert.True(p.Length <= LogMessageUtils.MAX_MESSAGE_LENGTH && p.EndsWith("\n")));
		Assert.Equal(lText, string.Concat(lPieces));
	}
	#endregion

	#region Configurator asset
	[Fact]
	public void ConfiguratorAppliesItsSettingsAndForwardsEngineMessagesOnce()
	{
		FreshRepository();
		UnityEditorConfigurator lConfig = ConsoleConfigurator("cfg %level %logger: %message");
		UnityEditorConfigurator.AppenderConfig lAppender = lConfig.m_Appenders[0];
		// Threshold INFO drops Debug calls, the filter drops messages containing "secret", Quiet
		// passes only Error and above, and System.Version maps to LogMessageWithContextRenderer.
		lAppender.m_Params.Add(Param("Threshold", "INFO"));
		UnityEditorConfigurator.AppenderConfig.FilterConfig lFilter = new UnityEditorConfigurator.AppenderConfig.FilterConfig { m_Type = "log4net.Filter.StringMatchFilter" };
		lFilter.m_Params.Add(Param("StringToMatch", "secret"));
		lFilter.m_Params.Add(Param("AcceptOnMatch", "false"));
		lAppender.m_Filters.Add(lFilter);
		lConfig.m_Loggers.Add(new UnityEditorConfigurator.LoggerConfig { m_Name = "Quiet", m_Level = LevelValues.Error });
		lConfig.m_Renderers.Add(new UnityEditorConfigurator.RendererConfig { m_RenderedClass = "System.Version", m_RenderingClass = typeof(LogMessageWithContextRenderer).FullName });

		// Init applies the settings and logs the custom-configuration notice through the same
		// appender.
		lConfig.Init();
		Debug.GetLogger("Game").Debug("below the appender's threshold");
		Debug.GetLogger("Game").Info("a secret");
		Debug.GetLogger("Game").Info(new Version(1, 2));
		Debug.GetLogger("Quiet").Warn("below the logger's level");
		Debug.GetLogger("Quiet").Error("quiet error");

		// Notice, then the renderer's fallback message with the Version printed as 1.2 on its own
		// line, then the Quiet error; the three other calls are filtered out.
		Assert.Equal(new[]
		{
			"cfg INFO BelmeZa.UnityEditorConfigurator: Using custom log4net configuration.",
			"cfg INFO Game: BelmeZa.LogMessageWithContextRenderer can't render an object of type System.Version. Using default renderer instead:",
			"1.2",
			"cfg ERROR Quiet: quiet error"
		}, Printed());

		// Loading the asset twice through Resources must not hook the engine forwarding twice.
		for (int i = 0; i < 2; i++)
		{
			UnityEngine.Player.RegisterAsset("Logs/Config", lConfig);
			UnityEngine.Resources.Load("Logs/Config");
		}
		UnityEngine.Debug.LogWarning("engine warning");

		List<string> lLines = Printed();
		Assert.Single(lLines, l => l == "cfg WARN Unity: engine warning");
		Assert.Equal(2, lLines.Count(l => l.Contains("engine warning")));
	}

	[Fact]
	public void LogsManagerAppliesItsConfiguratorOnAwakeOrFallsBackToTheDefaultSetup()
	{
		FreshRepository();
		UnityEditorConfigurator lConfig = ConsoleConfigurator("mgr %level %message");
		UnityEngine.GameObject lPrefab = UnityEngine.Player.CreatePrefab("LogsInitializationManager");
		UnityEngine.Component lManager = lPrefab.AddComponent(s_ManagerType);
		// The configurator is set by reflection; nothing prints until the prefab is instantiated
		// and the manager's Awake runs.
		s_ManagerType.GetField("m_LogsConfiguration").SetValue(lManager, lConfig);
		Assert.Empty(Printed());

		UnityEngine.Object.Instantiate(lPrefab);
		Assert.Equal(new[] { "mgr INFO Using custom log4net configuration." }, Printed());

		FreshRepository();
		// A null logger entry makes Init fail, so the manager logs the failure and uses the
		// default setup.
		lConfig.m_Loggers.Add(null);
		UnityEngine.Object.Instantiate(lPrefab);
		List<string> lLines = Printed();
		Assert.Contains(lLines, l => l.EndsWith("INFO  Debug - Using default log4net configuration."));
		Assert.Contains(lLines, l => l.Contains("Debug - UnityEditorConfigurator.Init() has failed."));
	}
	#endregion

	#region FullDescription
	[Fact]
	public void FullDescriptionDumpsObjectsGameObjectsAndTransforms()
	{
		UnityEngine.GameObject lRoot = new UnityEngine.GameObject("Root");
		lRoot.AddComponent<UnityEngine.Camera>();
		UnityEngine.GameObject lLeaf = new UnityEngine.GameObject("Leaf");
		lLeaf.transform.SetParent(lRoot.transform, false);

		string lText = lRoot.FullDescription();
		// The description is a tab-indented block opening with name, type and instanceID.
		Assert.StartsWith("{\n\tname: \"Root\",\n\ttype: UnityEngine.GameObject,\n\tinstanceID: " + lRoot.GetInstanceID(), lText);
		Assert.Contains("\tactiveInHierarchy: True,", lText);
		Assert.Contains("type: UnityEngine.Camera", lText);
		Assert.Contains("Children: [", lText);
		Assert.Contains("name: \"Leaf\"", lText);
		// Children are listed after the Children header.
		Assert.True(lText.IndexOf("name: \"Leaf\"") > lText.IndexOf("Children: ["));
		Assert.Contains("localPosition: ", lRoot.transform.FullDescription());
		// A null Object gives this fixed text instead of throwing.
		Assert.Equal("{(UnityEngine.Object) null}", ((UnityEngine.Object)null).FullDescription());
	}
	#endregion
}
