/*
 * Swaps the head and right-arm images of the attached movie clip between two atlases every two
 * seconds. Start resolves bone ids and atlas region ids once, then Run reads the clip's live slots
 * from MovieClipSystem on each tick and writes the chosen region and atlas into each slot's
 * current visual.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BelmeZa;

namespace DorreZo
{
	public class CustomController : MonoBehaviour
	{
		private byte[] boneIds = new byte[ 2 ];
		/// <summary>
		/// Row is the bone (0 head, 1 right arm) and column is the atlas source (0 the clip's own
		/// library, 1 asset's library), so regionIds[b, id] pairs with atlases[id].
		/// </summary>
		private ushort[ , ] regionIds = new ushort[ 2, 2 ];
		private MCTextureAtlas[ ] atlases = new MCTextureAtlas[ 2 ];

		public MovieClipAsset asset;

		private RuntimeMovieClip mc;
		private byte id = 0;

		void Start( )
		{
			mc = this.gameObject.GetComponent<RuntimeMovieClip>( );

			var sys = SmartSingleton<MovieClipSystem>.instance;

			var lib1 = mc.library;
			var lib2 = asset.library;

			boneIds[ 0 ] = mc.GetBoneId( "head_01" );
			boneIds[ 1 ] = mc.GetBoneId( "arm_r_01" );

			atlases[ 0 ] = lib1.atlas;
			atlases[ 1 ] = lib2.atlas;

			regionIds[ 0, 0 ] = atlases[ 0 ].lookup[ "jack/head_01" ];
			regionIds[ 0, 1 ] = atlases[ 1 ].lookup[ "ray/head_01" ];

			regionIds[ 1, 0 ] = atlases[ 0 ].lookup[ "jack/arm_r_01" ];
			regionIds[ 1, 1 ] = atlases[ 1 ].lookup[ "ray/arm_r_01" ];

			StartCoroutine( "Run" );
		}

		IEnumerator Run( )
		{
			WaitForSeconds wait = new WaitForSeconds( 2.0f );

			while ( true )
			{
				yield return wait;
				// Toggles id between 0 and 1 every two seconds, then puts column id of regionIds and
				// atlases on the visual each of the two bones' slots displays.
				id = id == 0 ? (byte) 1 : (byte) 0;

				var slots = SmartSingleton<MovieClipSystem>.instance.GetSlots( mc.skeletonId );

				for ( int b = 0; b < boneIds.Length; b++ )
				{
					// The bone id is used directly as the slot index here.
					var slot = slots[ boneIds[ b ] ];

					// A display of -1 means nothing is shown, so there is no visual to retarget.
					if ( slot.currentDisplay == -1 )
						continue;

					slot.visuals[ slot.currentDisplay ].regionId = regionIds[ b, id ];
					slot.visuals[ slot.currentDisplay ].atlas = atlases[ id ];
				}
			}
		}
	}
}
