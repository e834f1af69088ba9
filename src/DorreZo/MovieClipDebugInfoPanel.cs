/*
 * Shows the transform, blending and size details of the slot selected in the owning
 * MovieClipDebugInfo, drawn to the right of its table. Init must be called to link the owner. The
 * labels use the owner's shared style, so they depend on its Start having run.
 */
using UnityEngine;
using BelmeZa;

namespace DorreZo
{
	class MovieClipDebugInfoPanel : MonoBehaviour
	{
		private const string matrixFormat = "{0,-10} {1,8:0.000} {2,8:0.000} {3,8:0.000}";

		private MovieClipDebugInfo info;

		public MovieClipDebugInfoPanel Init( MovieClipDebugInfo info )
		{
			this.info = info;
			return this;
		}

		void OnGUI( )
		{
			if ( !enabled || info.selection == -1 || info.mc == null || !info.mc.isCreated )
				return;

			// Translates all following GUI drawing by the table's width so the panel sits beside
			// the table.
			GUI.matrix = Matrix4x4.TRS( new Vector3( info.width, 0 ), Quaternion.identity, Vector3.one );

			GUILayout.BeginVertical( "box" );
			Draw( ref SmartSingleton<MovieClipSystem>.instance.GetSlots( info.mc.skeletonId )[info.selection] );
			GUILayout.EndVertical( );
		}

		private void Draw( ref Slot slot )
		{
			Transform2D trans = new Transform2D( );
			// Decomposes the global matrix into position, skew and scale for the first three rows.
			slot.globalTransformMatrix.ToTransform( ref trans );

			var boneLookup = info.mc.library.skeletons.armatures[info.mc.skeletonDataId].boneLookup;

			Label( "Name:      {0}", MovieClipDebugInfo.BoneName( info.selection, boneLookup ) );
			Label( "Visual:    {0}", MovieClipDebugInfo.VisualName( ref slot ) );
			Separator( );

			Label( "Blending:  {0}", slot.blendMode );
			Label( "Vertices:  {0}", slot.numVertices );
			Separator( );

			Draw( ref trans );
			Draw( "Matrix:", ref slot.globalTransformMatrix );
			Draw( "Pivot:", ref slot.pivot );
			Separator( );
			Label( "Dimension: {0,4} {1,4}", slot.width, slot.height );
		}

		private void Draw( ref Transform2D t )
		{
			Label( "Position:  {0,8:0.000} {1,8:0.000}", t.x, t.y );
			Label( "Rotation:  {0,8:0.000} {1,8:0.000}", t.skewX, t.skewY );
			Label( "Scale:     {0,8:0.000} {1,8:0.000}", t.scaleX, t.scaleY );
		}

		/// <summary>
		/// Prints the matrix as two rows, a c tx over b d ty, each value eight wide with three
		/// decimals.
		/// </summary>
		private void Draw( string label, ref Matrix3x2 mat )
		{
			Label( matrixFormat, label, mat.a, mat.c, mat.tx );
			Label( matrixFormat, "", mat.b, mat.d, mat.ty );
		}

		private void Draw( string label, ref Vector2 vec )
		{
			Label( "{0,-10} {1,8:0.000} {2,8:0.000}", label, vec.x, vec.y );
		}


		private static void Label( string format, params object[ ] args )
		{
			GUILayout.Label( string.Format( format, args ), MovieClipDebugInfo.style );
		}
		private static void Separator( )
		{
			GUILayout.Space( 5f );
		}
	}
}
