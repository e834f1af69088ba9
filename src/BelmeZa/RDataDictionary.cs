using System.Collections.Generic;

namespace BelmeZa
{
	/// <summary>
	/// The RData library: the asset references known by GUID, filled as asset bundles bring new ones.
	/// </summary>
	public static class RDataDictionary
	{
		private static readonly Dictionary<string, RDataValue> s_Values = new Dictionary<string, RDataValue>();

		/// <summary>
		/// Adds or replaces the entry of aGUID; an empty GUID or a missing value is an ErrorAdding.
		/// </summary>
		public static RDataAddResult AddValue(string aGUID, RDataValue aValue)
		{
			if (string.IsNullOrEmpty(aGUID) || aValue == null || aValue.m_RData == null)
			{
				return RDataAddResult.ErrorAdding;
			}
			s_Values[aGUID] = aValue;
			return RDataAddResult.Added;
		}
	}
}
