/*
 * Builds regular expressions with RegexOptions.Compiled from a pattern string.
 */
using System.Text.RegularExpressions;

namespace ObreVik.Text
{
	public class RegexUtils
	{
		public static Regex CreateRegex(string aMatch)
		{
			return new Regex(aMatch, RegexOptions.Compiled);
		}
	}
}
