/*
 * Obsolete Type extension methods grouped into property lookup, method lookup and convenience
 * forwards. The lookup helpers build BindingFlags from a static or instance scope plus both public
 * and non-public visibility, adding IgnoreCase on request, so one call finds private and public
 * members alike. Where Type already has a matching instance member, C# binds the call to it rather
 * than back to the extension. Implements compares interfaces by name, and the generic attribute
 * readers cast the framework's array to T[].
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObreVik;

namespace ObreVik.Reflection
{
	public static class TypeExtensions
	{
		#region GetProperty()

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetInstancePropertyExt")] 
		public static PropertyInfo GetInstanceProperty(this Type aType, string aName, bool aIgnoreCase = false)
		{
			// Instance scope with both visibilities, so a private property of this type is found
			// as well as a public one.
			BindingFlags vFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			if (aIgnoreCase)
			{
				vFlags |= BindingFlags.IgnoreCase;
			}
			// Type.GetProperty throws AmbiguousMatchException when more than one property matches;
			// with IgnoreCase, Name and name declared together are one such case.
			return aType.GetProperty(aName, vFlags);
		}


		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetInstancePropertiesExt")] 
		public static PropertyInfo[] GetInstanceProperties(this Type aType)
		{
			// Returns an empty array, not null, when the type has no instance properties.
			return aType.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetStaticPropertyExt")] 
		public static PropertyInfo GetStaticProperty(this Type aType, string aName, bool aIgnoreCase = false)
		{
			// Same visibility flags as the instance lookup, but in static scope.
			BindingFlags vFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
			if (aIgnoreCase)
			{
				vFlags |= BindingFlags.IgnoreCase;
			}
			return aType.GetProperty(aName, vFlags);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetStaticPropertiesExt")] 
		public static PropertyInfo[] GetStaticProperties(this Type aType)
		{
			return aType.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		}

		#endregion

		#region GetMethod()

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetStaticMethodExt")] 
		public static MethodInfo GetStaticMethod(this Type aType, string aName, bool aIgnoreCase = false)
		{
			BindingFlags vFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
			if (aIgnoreCase)
			{
				vFlags |= BindingFlags.IgnoreCase;
			}
			// GetMethod by name throws AmbiguousMatchException when the method is overloaded, e.g.
			// two static Parse methods, so it suits only unique names.
			return aType.GetMethod(aName, vFlags);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetStaticMethodsExt")] 
		public static MethodInfo[] GetStaticMethods(this Type aType)
		{
			return aType.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetInstanceMethodExt")] 
		public static MethodInfo GetInstanceMethod(this Type aType, string aName, bool aIgnoreCase = false)
		{
			BindingFlags vFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			if (aIgnoreCase)
			{
				vFlags |= BindingFlags.IgnoreCase;
			}
			// Instance counterpart of GetStaticMethod; overloaded names raise the same ambiguity.
			return aType.GetMethod(aName, vFlags);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetInstanceMethodsExt")] 
		public static MethodInfo[] GetInstanceMethods(this Type aType)
		{
			// Includes inherited public instance methods such as ToString along with the type's
			// own.
			return aType.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		}

		#endregion

		#region Convenience API

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetIsAbstractExt")] 
		public static Boolean GetIsAbstract(this Type aType)
		{
			return aType.IsAbstract;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetIsClassExt")] 
		public static Boolean GetIsClass(this Type aType)
		{
			// False for value types and interfaces.
			return aType.IsClass;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetBaseTypeExt")] 
		public static Type GetBaseType(this Type aType)
		{
			// Null for System.Object and for interfaces.
			return aType.BaseType;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetIsEnumExt")] 
		public static Boolean GetIsEnum(this Type aType)
		{
			return aType.IsEnum;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetAssemblyExt")] 
		public static Assembly GetAssembly(this Type aType)
		{
			return aType.Assembly;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetConstructorExt")] 
		public static ConstructorInfo GetConstructor(this Type aType,Type[] aTypes)
		{
			// Searches public instance constructors only; null when none has exactly these
			// parameter types.
			return aType.GetConstructor(aTypes);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.IsAssignableFromExt")] 
		public static Boolean IsAssignableFrom(this Type aType, Type aReference)
		{
			// True when a value of aReference fits a variable of aType, e.g.
			// typeof(object).IsAssignableFrom(typeof(string)).
			return aType.IsAssignableFrom(aReference);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.IsSubclassOfExt")] 
		public static Boolean IsSubclassOf(this Type aSubClass, Type aType)
		{
			// A type is not a subclass of itself, so typeof(string).IsSubclassOf(typeof(string))
			// is false.
			return aSubClass.IsSubclassOf(aType);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetInterfaceExt")] 
		public static Type GetInterface(this Type aType,string aInterfaceTypeName)
		{
			// Case-sensitive name lookup; null when the type implements no interface by that name.
			return aType.GetInterface(aInterfaceTypeName);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetInterfacesExt")] 
		public static IEnumerable<Type> GetInterfaces(this Type aType)
		{
			return aType.GetInterfaces();
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.ImplementsExt")] 
		public static Boolean Implements<T>(this Type aType)
			where T : class
		{
			// Forwards typeof(T) to the Type overload; the class constraint still admits interface
			// types.
			return aType.Implements(typeof (T));
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.ImplementsExt")] 
		public static Boolean Implements(this Type aType, string aInterfaceTypeName)
		{
			// True when GetInterface finds an interface by this name.
			return aType.GetInterface(aInterfaceTypeName) != null;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.ImplementsExt")] 
		public static Boolean Implements(this Type aType, Type aInterfaceType)
		{
			// Only the simple Name is passed, e.g. IDisposable rather than System.IDisposable.
			return aType.GetInterface(aInterfaceType.Name) != null;
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetCustomAttributesExt")] 
		public static IEnumerable<Object> GetCustomAttributes(this Type aType,
		                                                            Type aAttributeType, bool aInherit = true)
		{
			// aInherit defaults to true, so attributes on base classes are included unless false
			// is passed.
			return aType.GetCustomAttributes(aAttributeType, aInherit);
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetFieldsExt")] 
		public static FieldInfo[] GetFields(this Type aType)
		{
			// The parameterless framework call returns public fields only, both instance and
			// static.
			return aType.GetFields();
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetFieldExt")] 
		public static FieldInfo GetField(this Type aType,String aName)
		{
			// Finds public fields only; null when no public field has this name.
			return aType.GetField(aName);
		}

		[Obsolete("Moved to BelmeZa.Extension.Dotnet.TypeExtensions.GetCustomAttributesExt")] 
		public static IEnumerable<T> GetCustomAttributes<T>(this Type aType, bool aInherit = true)
			where T : Attribute
		{
			// Also defaults aInherit to true; the result is empty when T is not applied.
			return (T[]) aType.GetCustomAttributes(typeof (T), aInherit);
		}

		#endregion
	}
}
