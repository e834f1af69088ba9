/*
 * Obsolete reflection extensions for invoking a method and reading custom attributes from any
 * member. Invoke passes InvokeMethod flags, the default binder and invariant culture to the
 * framework overload. The attribute readers ask the framework for attributes of one type and
 * return the whole set, the first one, or whether any exist; the generic HasCustomAttribute
 * delegates to the Type-based one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace ObreVik.Reflection
{
	public static class MethodInfoExtensions
	{
		[Obsolete("BelmeZa.Extension.Dotnet.MethodInfoExtension.InvokeExt")] 
		public static object Invoke(this MethodInfo aMethod, object aObject, object[] aArguments)
		{
			// A null aObject suits static methods; exceptions thrown by the target arrive wrapped
			// in TargetInvocationException.
			return aMethod.Invoke(aObject,
			                     BindingFlags.InvokeMethod,
			                     null,
			                     aArguments, CultureInfo.InvariantCulture);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.MethodInfoExtension.GetCustomAttributeExt")] 
		public static T GetCustomAttribute<T>(this MemberInfo aMember, bool aInherit)
			where T : Attribute
		{
			T[] vResult = (T[]) aMember.GetCustomAttributes(typeof (T), aInherit);
			// With no match this returns default(T), which is null for an attribute class; with
			// several, the first returned is kept.
			return vResult.Length > 0 ? vResult[0] : default(T);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.MethodInfoExtension.GetCustomAttributesExt")] 
		public static IEnumerable<T> GetCustomAttributes<T>(this MemberInfo aMember, bool aInherit)
			where T : Attribute
		{
			return (T[]) aMember.GetCustomAttributes(typeof (T), aInherit);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.MethodInfoExtension.GetCustomAttributesExt")] 
		public static Object[] GetCustomAttributes(this MemberInfo aMember, Type aAttributeType, bool aInherit)
		{
			return aMember.GetCustomAttributes(aAttributeType, aInherit);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.MethodInfoExtension.HasCustomAttributeExt")] 
		public static bool HasCustomAttribute<T>(this MemberInfo aMember, bool aInherit)
		{
			return aMember.HasCustomAttribute(typeof (T), aInherit);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.MethodInfoExtension.HasCustomAttributeExt")] 
		public static bool HasCustomAttribute(this MemberInfo aMember,Type aAttributeType, bool aInherit)
		{
			// Any count above zero is true, so an attribute applied twice gives the same answer as
			// once.
			return aMember.GetCustomAttributes(aAttributeType, aInherit).Length != 0;
		}

	}
}
