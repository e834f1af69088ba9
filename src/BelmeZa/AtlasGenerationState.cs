/*
 * Lists the five states an atlas generation result can be in.
 */
namespace BelmeZa
{
	public enum AtlasGenerationState
	{
		Normal,
		
		Outdated,
		
		Failed,
		
		MissingContent,
		Invalid,
	}
}
