/*
 * Static wrappers over System.Environment that resolve a special folder from its name, read
 * environment variables and return the command line arguments. Variable reads default to the
 * process scope, and the library's own scope enum is turned into the framework enum by a cast.
 */
using System;
using EnvironmentVariableTarget = ObreVik.EnvironmentVariableTarget;

namespace ObreVik
{
	public class EnvironmentUtils
	{
		public static String GetFolderPath(String aSpecialFolderName)
		{
			// Parsing ignores case, so "desktop" selects Desktop; an unknown name throws
			// ArgumentException before any folder lookup happens.
			Environment.SpecialFolder vSpecialFolder = (Environment.SpecialFolder) Enum.Parse(
			                                                                               typeof (
			                                                                               Environment
				                                                                               .
				                                                                               SpecialFolder),
			                                                                               aSpecialFolderName,
			                                                                               true);
			return Environment.GetFolderPath(vSpecialFolder);
		}

		public static string GetVariable(string aName)
		{
			return GetVariable(aName, EnvironmentVariableTarget.Process);
		}

		public static string GetVariable(string aName, EnvironmentVariableTarget aTarget)
		{
			// The cast works because both enums list Process, User and Machine as 0, 1 and 2.
			return Environment.GetEnvironmentVariable(aName, (System.EnvironmentVariableTarget) aTarget);
		}
		
		public static string[] GetCommandLineArgs()
		{
			return Environment.GetCommandLineArgs();
		}
	}
}
