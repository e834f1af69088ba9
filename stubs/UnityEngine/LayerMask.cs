// Engine stand-in (Unity): layers by name (the built-in ones).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get; set; }

		public static implicit operator int(LayerMask aMask)
		{
			return aMask.value;
		}

		public static implicit operator LayerMask(int aValue)
		{
			return new LayerMask { value = aValue };
		}

		/// <summary>-1 for an unknown name.</summary>
		public static int NameToLayer(string aName)
		{
			return string.IsNullOrEmpty(aName) ? -1 : System.Array.IndexOf(s_Names, aName);
		}

		public static string LayerToName(int aLayer)
		{
			return aLayer >= 0 && aLayer < s_Names.Length ? s_Names[aLayer] : "";
		}
	}
}
