/*
 * Enumerates the types of loaded assemblies while tolerating partial load failures. SafeGetTypes
 * is the shared core: it calls Assembly.GetTypes and, on ReflectionTypeLoadException, returns the
 * exception's partial Types array alongside its LoaderExceptions. IterateTypes pushes each result
 * to a callback, AvailableTypes lazily yields the same results as TypeItem values, and
 * FindFirstMatchingType stops at the first non-null type the predicate accepts. The per-assembly
 * IterateTypes and AvailableTypes choose among three cases: no loader exceptions, arrays of equal
 * length paired by index, or unequal lengths reported separately with nulls skipped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObreVik.Reflection;

namespace ObreVik
{
	/// <summary>
	/// One enumeration result: the assembly, the type or null, and the loader exception or null.
	/// </summary>
	public struct TypeItem
	{
		public Assembly typeAssembly;
		public Type type;
		public Exception loaderException;

		public TypeItem(Assembly aTypeAssembly, Type aType, Exception aLoaderException)
		{
			typeAssembly = aTypeAssembly;
			type = aType;
			loaderException = aLoaderException;
		}
	}
	
	public static class ReflectionUtil
	{
		public static void IterateTypes(Action<Assembly,Type,Exception> aProcessType)
		{
			if (aProcessType == null)
			{
				throw new ArgumentNullException("aProcessType");
			}
			// Takes the assemblies loaded at call time and hands each to the per-assembly
			// overload.
			IEnumerable<Assembly> vAssemblies = AssemblyDomain.GetAssemblies();
			foreach (Assembly vAssembly in vAssemblies)
			{
				IterateTypes(vAssembly, aProcessType);
			}
		}

		public static void IterateTypes(Assembly aAssembly, Action<Assembly,Type,Exception> aProcessType)
		{
			if (aAssembly == null)
			{
				throw new ArgumentNullException("aAssembly");
			}

			if (aProcessType == null)
			{
				throw new ArgumentNullException("aProcessType");
			}

			Type[] vAssemblyTypes;
			Exception[] vLoaderExceptions;
			SafeGetTypes(aAssembly, out vAssemblyTypes, out vLoaderExceptions);
			if(vLoaderExceptions == null)
			{
				// Clean load: each type is passed with a null exception.
				for (int vIndex = 0; vIndex < vAssemblyTypes.Length; vIndex++)
				{
					aProcessType(aAssembly, vAssemblyTypes[vIndex], null);
				}

			}
			else if(vAssemblyTypes.Length == vLoaderExceptions.Length)
			{
				// Equal lengths: the type and exception at the same index are passed together, and
				// the type slot may be null.
				for (int vIndex = 0; vIndex < vAssemblyTypes.Length; vIndex++)
				{
					aProcessType(aAssembly, vAssemblyTypes[vIndex], vLoaderExceptions[vIndex]);
				}
			}
			else
			{
				// Unequal lengths: non-null types go first with no exception, then each non-null
				// loader exception with no type; e.g. 10 types with 2 null slots and 2 exceptions
				// give 8 type calls, then 2 exception calls.
				for (int vIndex = 0; vIndex < vAssemblyTypes.Length; vIndex++)
				{
					if (vAssemblyTypes[vIndex] != null)
					{
						aProcessType(aAssembly, vAssemblyTypes[vIndex], null);
					}
				}

				for (int vIndex = 0; vIndex < vLoaderExceptions.Length; vIndex++)
				{
					if (vLoaderExceptions[vIndex] != null)
					{
						aProcessType(aAssembly, null, vLoaderExceptions[vIndex]);
					}
				}
			}
		}

		public static Type FindFirstMatchingType(Assembly aAssembly, Predicate<Type> aTypeValidator)
		{
			Type[] vAssemblyTypes;
			Exception[] vLoaderExceptions;
			// A null aAssembly is rejected by SafeGetTypes with ArgumentNullException.
			SafeGetTypes(aAssembly, out vAssemblyTypes, out vLoaderExceptions);
			foreach (Type vAssemblyType in vAssemblyTypes)
			{
				// Null slots from a partial load are skipped before the predicate runs, and loader
				// exceptions are ignored.
				if (vAssemblyType != null && aTypeValidator(vAssemblyType))
				{
					return vAssemblyType;
				}
			}

			// Null when nothing matches, including when every type in the assembly failed to load.
			return null;
		}

		public static IEnumerable<TypeItem> AvailableTypes()
		{
			// As an iterator, this fetches the assemblies only when enumeration starts; null
			// entries are skipped.
			IEnumerable<Assembly> vLoadedAssemblies = AssemblyDomain.GetAssemblies();
			foreach (Assembly vAssembly in vLoadedAssemblies)
			{
				if (vAssembly != null)
				{
					foreach (TypeItem vTypeItem in AvailableTypes(vAssembly))
					{
						yield return vTypeItem;
					}
				}
			}
		}

		public static IEnumerable<TypeItem> AvailableTypes(Assembly aAssembly)
		{
			// Because this is an iterator, the null check runs when enumeration begins, not at the
			// call.
			if (aAssembly == null)
			{
				throw new ArgumentNullException("aAssembly");
			}

			Type[] vAssemblyTypes;
			Exception[] vLoaderExceptions;
			SafeGetTypes(aAssembly, out vAssemblyTypes, out vLoaderExceptions);
			if(vLoaderExceptions == null)
			{
				for (int i = 0; i < vAssemblyTypes.Length; i++)
				{
					yield return new TypeItem(aAssembly, vAssemblyTypes[i], null);
				}

			}
			else if(vAssemblyTypes.Length == vLoaderExceptions.Length)
			{
				for (int i = 0; i < vAssemblyTypes.Length; i++)
				{
					yield return new TypeItem(aAssembly, vAssemblyTypes[i], vLoaderExceptions[i]);
				}
			}
			else
			{
				for (int i = 0; i < vAssemblyTypes.Length; i++)
				{
					if (vAssemblyTypes[i] != null)
					{
						yield return new TypeItem(aAssembly, vAssemblyTypes[i], null);
					}
				}

				for (int i = 0; i < vLoaderExceptions.Length; i++)
				{
					if (vLoaderExceptions[i] != null)
					{
						yield return new TypeItem(aAssembly, null, vLoaderExceptions[i]);
					}
				}
			}
		}

		/// <summary>
		/// On success the full types array comes back with a null exception array; on
		/// ReflectionTypeLoadException the partial Types array, with null for each failed type,
		/// comes back with LoaderExceptions. Other exceptions propagate.
		/// </summary>
		private static void SafeGetTypes(Assembly aAssembly, out Type[] aAssemblyTypes, out Exception[] aLoaderExceptions)
		{
			if (aAssembly == null)
			{
				throw new ArgumentNullException("aAssembly");
			}

			// Presetting both outs gives the success path a null exception array, which callers
			// read as a clean load.
			aAssemblyTypes = null;
			aLoaderExceptions = null;
			try
			{
				aAssemblyTypes = aAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException vException)
			{
				aAssemblyTypes = vException.Types;
				aLoaderExceptions = vException.LoaderExceptions;
			}
		}

		public static Type GetType(string aTypeName, bool aThrowOnError = false, bool aIgnoreCase = true)
		{
			// Defaults here are no throw and ignore case, so an unresolved name yields null.
			return Type.GetType(aTypeName, aThrowOnError, aIgnoreCase);
		}
	}
}
