// Engine stand-in (Unity UI): the vertex list a graphic fills when its mesh is rebuilt.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>
	/// The vertices of a graphic's mesh, read and written by index.
	/// </summary>
	public partial class VertexHelper
	{
		private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

		public int currentVertCount
		{
			get { return m_Vertices.Count; }
		}

		public void Clear()
		{
			m_Vertices.Clear();
		}

		public void AddVert(UIVertex aVertex)
		{
			m_Vertices.Add(aVertex);
		}

		public void PopulateUIVertex(ref UIVertex aVertex, int aIndex)
		{
			aVertex = m_Vertices[aIndex];
		}

		public void SetUIVertex(UIVertex aVertex, int aIndex)
		{
			m_Vertices[aIndex] = aVertex;
		}

		internal List<UIVertex> ToList()
		{
			return new List<UIVertex>(m_Vertices);
		}
	}
}
