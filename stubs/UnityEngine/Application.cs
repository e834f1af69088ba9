// Engine stand-in (Unity): the running player (other parts add members in their own files).
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Raised synchronously by every UnityEngine.Debug.Log*, on the caller's stack.</summary>
		public static event LogCallback logMessageReceived;

		static string s_PersistentDataPath;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			get
			{
				switch (Environment.OSVersion.Platform)
				{
					case PlatformID.Win32NT: return RuntimePlatform.WindowsPlayer;
					case PlatformID.MacOSX: return RuntimePlatform.OSXPlayer;
					default: return RuntimePlatform.LinuxPlayer;
				}
			}
		}

		/// <summary>The folder of the running program.</summary>
		public static string dataPath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
		}

		/// <summary>UNITY_PERSISTENT_DATA_PATH when set, else a folder under the user's application data; created on first use.</summary>
		public static string persistentDataPath
		{
			get
			{
				string lPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(lPath))
				{
					lPath = s_PersistentDataPath ?? (s_PersistentDataPath = Path.Combine(Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d"), "BelmeZa"));
				}
				Directory.CreateDirectory(lPath);
				return lPath;
			}
		}

		/// <summary>Sends OnApplicationQuit.</summary>
		public static void Quit()
		{
			Player.Broadcast("OnApplicationQuit");
		}

		internal static void RaiseLog(string aCondition, string aStackTrace, LogType aType)
		{
			LogCallback lHandler = logMessageReceived;
			if (lHandler != null)
			{
				lHandler(aCondition, aStackTrace, aType);
			}
		}
	}
}
