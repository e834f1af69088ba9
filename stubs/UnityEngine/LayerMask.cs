// Engine stand-in (Unity): layers by name (the built-in ones).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get; set; }

		/// <summary>-1 for an unknown name.</summary>
		public static int NameToLayer(string aName)
		{
			return string.IsNullOrEmpty(aName) ? -1 : System.Array.IndexOf(s_Names, aName);
		}
	}
}
