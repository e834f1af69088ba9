/*
 * Obsolete string helpers for comparison, interning and space removal. The two CompareInvariant
 * overloads differ in case handling: the whole-string form ignores case, the substring form is
 * case-sensitive, and both use invariant culture rules, while EqualsExt compares ordinally.
 */
using System;
using System.Globalization;

namespace ObreVik.Text
{
	public static class StringExtensions
	{
		[Obsolete("Moved to BelmeZa.Extension.dotnet.StringExtension.CompareInvariantExt")] 
		public static int CompareInvariant(this string aStringA, String aStringB)
		{
			return string.Compare(aStringA, aStringB, true, CultureInfo.InvariantCulture);
		}

		[Obsolete("Moved to BelmeZa.Extension.dotnet.StringExtension.CompareInvariantExt")] 
		public static int CompareInvariant
			(this string aStringA, int aIndexA, string aStringB, int aIndexB, int aLength)
		{
			return string.Compare(aStringA, aIndexA, aStringB,
			                      aIndexB, aLength, false, CultureInfo.InvariantCulture);
		}

		[Obsolete("Moved to BelmeZa.Extension.dotnet.StringExtension.CompareInvariantExt")] 
		public static bool EqualsExt
			(this string aStringA, string aStringB, bool aIgnoreCase = false)
		{
			StringComparison vComparison = aIgnoreCase
			                                  ? StringComparison.OrdinalIgnoreCase
			                                  : StringComparison.Ordinal;
			// Ordinal comparison; two nulls count as equal, a null and a non-null do not.
			return string.Compare(aStringA, aStringB, vComparison) == 0;
		}

		[Obsolete("Moved to BelmeZa.Extension.dotnet.StringExtension.GetInternExt")] 
		public static string GetIntern(this string aString)
		{
			// Returns the pooled instance, so equal strings share one reference afterwards.
			return string.Intern(aString);
		}
		
		[Obsolete("Moved to BelmeZa.Extension.dotnet.StringExtension.RemoveSpacesExt")] 
		public static string RemoveWhiteSpaces(this string aString)
		{
			// Removes only the space character; tabs and newlines stay, e.g. "a b\tc" becomes
			// "ab\tc".
			return aString.Replace(" ", "");
		}
	}
}
