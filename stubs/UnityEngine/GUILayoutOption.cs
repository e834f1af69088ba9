// Engine stand-in (Unity): a size option of a layout control (GUILayout.Width, Height, MaxWidth).
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Kind
		{
			Width,
			Height,
			MaxWidth,
		}

		internal readonly Kind m_Kind;
		internal readonly float m_Value;

		internal GUILayoutOption(Kind aKind, float aValue)
		{
			m_Kind = aKind;
			m_Value = aValue;
		}
	}
}
