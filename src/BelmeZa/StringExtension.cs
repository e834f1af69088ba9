/*
 * Forwards a format string and its arguments to string.Format.
 */
using System;

namespace BelmeZa
{
public static class StringExtension  
{
	[Obsolete("Moved to BelmeZa.Extension.dotnet.StringExtension.FormatExt")]
	public static string format(this string aStr, params object[] aArgs)
	{
		return string.Format(aStr, aArgs);
	}
}
}
