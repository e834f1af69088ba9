using System.Collections.Generic;
using BelmeZa.Extension.Unity;

namespace BelmeZa
{
	/// <summary>
	/// Atlas Maker main interface
	/// </summary>
	/// <remark>
	/// <para>RData type is EAsset</para>
	/// </remark>
	public interface IAtlasIgloo
	{
        /// <summary>
        /// The index is the integer value of the enum that picks an atlas entry.
        /// </summary>
        RData GetEntry( int aEnumIndex );
        AtlasData GetAtlasData( int aEnumIndex );
		AtlasData GetMainAtlasData();
        
        void Rebuild();

		string name { get; }
		
		/// <summary>
		/// Every entry the atlas holds, in no order this interface guarantees.
		/// </summary>
		List<RData> AllAtlasRData { get;}
	}
}
