// Engine stand-in (Unity): a font asset (no glyphs here).
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}
}
