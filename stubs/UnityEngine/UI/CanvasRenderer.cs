// Engine stand-in (Unity UI): what a UI graphic would draw; nothing is drawn, the host reads it here.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the tint (set by cross-fades) and the last mesh of the graphic on the same object.
	/// </summary>
	public partial class CanvasRenderer : Component
	{
		private Color m_Color = new Color(1f, 1f, 1f, 1f);

		private List<UIVertex> m_Vertices = new List<UIVertex>();

		public Color GetColor()
		{
			return m_Color;
		}

		public void SetColor(Color aColor)
		{
			m_Color = aColor;
		}

		public void SetVertices(List<UIVertex> aVertices)
		{
			m_Vertices = new List<UIVertex>(aVertices);
		}

		/// <summary>
		/// Stand-in only: a copy of the vertices last set, for the host to read.
		/// </summary>
		public List<UIVertex> GetVertices()
		{
			return new List<UIVertex>(m_Vertices);
		}
	}
}
