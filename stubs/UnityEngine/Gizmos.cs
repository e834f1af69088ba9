// Engine stand-in (Unity): Gizmos. Nothing is drawn; the shapes drawn in OnDrawGizmos are kept for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Gizmos
	{
		/// <summary>Where the shapes go while Player.DrawGizmos runs; null (shapes dropped) otherwise.</summary>
		internal static List<GizmoShape> s_Shapes;

		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 aCenter, float aRadius)
		{
			s_Shapes?.Add(new GizmoShape { from = aCenter, to = aCenter });
		}

		public static void DrawLine(Vector3 aFrom, Vector3 aTo)
		{
			s_Shapes?.Add(new GizmoShape { isLine = true, from = aFrom, to = aTo });
		}
	}

	/// <summary>A shape drawn through Gizmos: a sphere at from, or a line from, to.</summary>
	public struct GizmoShape
	{
		public bool isLine;
		public Vector3 from, to;
	}

	public static partial class Player
	{
		/// <summary>What the editor's scene view does: OnDrawGizmos on every running behaviour. Returns the shapes drawn.</summary>
		public static List<GizmoShape> DrawGizmos()
		{
			Gizmos.s_Shapes = new List<GizmoShape>();
			try
			{
				Broadcast("OnDrawGizmos");
				return Gizmos.s_Shapes;
			}
			finally
			{
				Gizmos.s_Shapes = null;
			}
		}
	}
}
