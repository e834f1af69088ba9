// Engine stand-in (Unity): the screen; the host may change it with Player.SetScreen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;

		public static int height { get; internal set; } = 720;

		public static float dpi { get; internal set; } = 96f;
	}
}
