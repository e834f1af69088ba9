// Engine stand-in (Unity UI): one vertex of a UI mesh.
namespace UnityEngine
{
	/// <summary>
	/// Position, colour, normal, tangent and two UV sets of a UI vertex.
	/// </summary>
	public struct UIVertex
	{
		public Vector3 position;

		public Vector3 normal;

		public Vector4 tangent;

		public Color32 color;

		public Vector2 uv0;

		public Vector2 uv1;

		/// <summary>
		/// A white vertex at the origin facing the camera.
		/// </summary>
		public static UIVertex simpleVert
		{
			get
			{
				UIVertex lVertex = new UIVertex();
				lVertex.normal = new Vector3(0f, 0f, -1f);
				lVertex.tangent = new Vector4(1f, 0f, 0f, -1f);
				lVertex.color = new Color32(255, 255, 255, 255);
				return lVertex;
			}
		}
	}
}
