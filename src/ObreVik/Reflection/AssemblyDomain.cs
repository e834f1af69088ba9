/*
 * Static helpers over the assemblies loaded into the current AppDomain. GetEntryAssembly falls
 * back to loading an assembly named Assembly-CSharp when the runtime reports none. TypeExists
 * searches every loaded assembly by type name and then accepts fourteen C# keyword aliases.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObreVik.Reflection
{
	public class AssemblyDomain
	{
		public static IEnumerable<Assembly> GetAssemblies()
		{
			return System.AppDomain.CurrentDomain.GetAssemblies();
		}

		public static Assembly GetCallingAssembly()
		{
			return Assembly.GetCallingAssembly();
		}

		public static Assembly GetEntryAssembly()
		{
			return Assembly.GetEntryAssembly() ?? Assembly.Load(new AssemblyName("Assembly-CSharp"));
		}

		public static bool TypeExists(string aTypeName)
		{
			foreach (Assembly vAssembly in GetAssemblies())
			{
				if (vAssembly.GetType(aTypeName) != null)
				{
					return true;
				}
			}
			
			// Assembly.GetType knows no C# aliases, so "int" misses the loop and is accepted here,
			// while "System.Int32" matches inside the loop.
			switch (aTypeName)
			{
				case "sbyte":
				case "byte":
				case "char":
				case "short":
				case "ushort":
				case "int":
				case "uint":
				case "long":
				case "ulong":
				case "decimal":
				case "float":
				case "double":
				case "bool":
				case "string":
					return true;
			}

			return false;
		}
	}
}
