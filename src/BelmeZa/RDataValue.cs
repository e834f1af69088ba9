namespace BelmeZa
{
	/// <summary>
	/// An entry of the RData library (RDataDictionary): the asset reference known under its GUID.
	/// </summary>
	public class RDataValue
	{
		public RData m_RData;

		public RDataValue(RData aRData)
		{
			m_RData = aRData;
		}
	}
}
