// Engine stand-in (Unity): the engine's enums the scripts use.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception,
	}

	[System.Flags]
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61,
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		LinuxPlayer = 13,
	}

	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum SpriteMeshType
	{
		FullRect,
		Tight,
	}

	public enum SpriteAlignment
	{
		Center,
		TopLeft,
		TopCenter,
		TopRight,
		LeftCenter,
		RightCenter,
		BottomLeft,
		BottomCenter,
		BottomRight,
	}

	public enum FontStyle
	{
		Normal,
		Bold,
	}

	public enum ImagePosition
	{
		ImageLeft,
		ImageAbove,
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay,
	}
}
