/*
 * In play mode, draws editor gizmos for the sibling RuntimeMovieClip's bones: a sphere per bone
 * and a line to its parent, with the bone selected in MovieClipDebugInfo highlighted.
 */
using UnityEngine;
using BelmeZa;

namespace DorreZo
{
	public class MovieClipShowBonesDebug : MonoBehaviour
	{
		private readonly Vector3[] pos = new Vector3[256];
		internal int selectedIndex = -1;

		private RuntimeMovieClip mc;

		void Start( )
		{
			mc = GetComponent<RuntimeMovieClip>( );

			var info = GetComponent<MovieClipDebugInfo>( );

			if ( info != null )
				info.debug = this;
		}


		void OnDrawGizmos( )
		{
			if ( !Application.isPlaying || !enabled )
				return;

			var bones = SmartSingleton<MovieClipSystem>.instance.GetBones( mc.skeletonId );

			for ( int i = 0; i < bones.Length; i++ )
			{
				Gizmos.color = selectedIndex == i ? Color.green : Color.red;

				// Bone coordinates are divided by 100 and y is flipped before they are mapped into
				// this object's space.
				var p = new Vector3( bones[i].globalTransformBone.x, -bones[i].globalTransformBone.y, 0.0f );
				p.x = p.x / 100;
				p.y = p.y / 100;
				pos[i] = transform.TransformPoint( p );

				Gizmos.DrawSphere( pos[i], selectedIndex == i ? 0.15f : 0.075f );
			}

			// A second pass is needed because a parent may come later in the array than its child;
			// byte.MaxValue marks a root bone.
			for ( int i = 0; i < bones.Length; i++ )
			{
				var parent = bones[i].parentId;

				if ( parent != byte.MaxValue )
				{
					Gizmos.color = selectedIndex == i ? Color.green : Color.blue;
					Gizmos.DrawLine( pos[i], pos[parent] );
				}
			}
		}
	}
}
