namespace BelmeZa
{
	/// <summary>
	/// What RDataDictionary.AddValue did with an entry.
	/// </summary>
	public enum RDataAddResult
	{
		Added,
		ErrorAdding,
	}
}
