/*
 * Obsolete Assembly extension methods that forward to framework reflection, plus GetLocationInfo,
 * which turns an assembly's location into display text. GetLocationInfo checks the global cache
 * first, then recognises dynamic assemblies before touching Location, and maps the listed
 * exception types to fixed messages instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Security;
using ObreVik;

namespace ObreVik.Reflection
{
	public static class AssemblyExtensions
	{
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.AssemblyExtension.GetTypesExt")] 
		public static Type[] GetTypes(this Assembly aAssembly)
		{
			// The instance Assembly.GetTypes takes priority over this extension in C# overload
			// resolution, so the call does not recurse; the other forwards in this class bind to
			// instance members the same way.
			return aAssembly.GetTypes();
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.AssemblyExtension.GetTypesExt")] 
		public static Type GetType(this Assembly aAssembly, string aName, bool aIgnoreCase = false)
		{
			// throwOnError is false, so an unknown name returns null instead of throwing.
			return aAssembly.GetType(aName, false, aIgnoreCase);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.AssemblyExtension.GetCustomAttributesExt")]
		public static IEnumerable<Object> GetCustomAttributes(this Assembly aAssembly, 
		                                                            Type aAttributeType)
		{
			// The inherit argument is fixed to true here.
			return aAssembly.GetCustomAttributes(aAttributeType, true);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.AssemblyExtension.GetCustomAttributesExt")]
		public static IEnumerable<T> GetCustomAttributes<T>(this Assembly aAssembly) 
			where T : Attribute
		{
			return (IEnumerable<T>) aAssembly.GetCustomAttributes(typeof (T), true);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.AssemblyExtension.GetLocationInfoExt")] 
		public static string GetLocationInfo(this Assembly aAssembly)
		{
			if (aAssembly.GlobalAssemblyCache)
			{
				return "Global Assembly Cache";
			}

			try
			{
				// Dynamic assemblies are detected before reading Location, which throws
				// NotSupportedException for them.
				if (aAssembly is AssemblyBuilder)
				{
					return "Dynamic Assembly";
				}

				// Catches a runtime builder type that is not an AssemblyBuilder by comparing its
				// full type name.
				if (aAssembly.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder")
				{
					return "Dynamic Assembly";
				}

				return aAssembly.Location;
			}
			catch (NotSupportedException)
			{
				// Any dynamic assembly the checks above missed lands here when Location throws.
				return "Dynamic Assembly";
			}
			catch (TargetInvocationException vException)
			{
				// The exception message is kept in the returned text so the cause stays visible.
				return $"Location Detect Failed ({vException.Message})";
			}
			catch (ArgumentException vException)
			{
				return $"Location Detect Failed ({vException.Message})";
			}
			catch (SecurityException)
			{
				return "Location Permission Denied";
			}
			catch (MethodAccessException)
			{
				return "Location Permission Denied";
			}
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.AssemblyExtension.GetLocationExt")] 
		public static string GetLocation(this Assembly aAssembly)
		{
			// Unlike GetLocationInfo, exceptions from Location reach the caller, e.g.
			// NotSupportedException for a dynamic assembly.
			return aAssembly.Location;
		}

	}
}
