/*
 * Obsolete PropertyInfo extensions that forward to framework overloads. SetValue fixes SetProperty
 * flags, the default binder and invariant culture; the accessor readers return public accessors
 * only.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace ObreVik.Reflection
{
	public static class PropertyInfoExtensions
	{
		[Obsolete("BelmeZa.Extension.Dotnet.PropertyInfoExtension.SetValueExt")] 
		public static void SetValue(this PropertyInfo aProperty,
		                                   object aObject,object aValue,object[] aIndex)
		{
			// aIndex is null for ordinary properties and holds the index values for indexers.
			aProperty.SetValue(aObject, aValue, BindingFlags.SetProperty,
			                   null, aIndex, CultureInfo.InvariantCulture);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.PropertyInfoExtension.GetGetMethodExt")] 
		public static MethodInfo GetGetMethod(this PropertyInfo aProperty)
		{
			// Passing false excludes non-public getters, so a property with a private getter
			// yields null.
			return aProperty.GetGetMethod(false);
		}

		[Obsolete("BelmeZa.Extension.Dotnet.PropertyInfoExtension.GetSetMethodExt")] 
		public static MethodInfo GetSetMethod(this PropertyInfo aProperty)
		{
			// The parameterless overload also returns public setters only, and null otherwise.
			return aProperty.GetSetMethod();
		}
	}
}
