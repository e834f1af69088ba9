/*
 * Drives a RuntimeMovieClip through a fixed list of named animations. Start plays the first name
 * and caches the clothing region ids and the shirt bone. OnLoopCompleted moves to the next name
 * once a clip has looped more than twice, and Tick advances the animation every half second.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BelmeZa;
using Random = UnityEngine.Random;

namespace DorreZo
{
	public class DragonBoyController : MonoBehaviour
	{
		private readonly string[ ] names = { "stand", "walk", "squat", "jump", "fall", "fallEnd" };
		private readonly ushort[ ] regionId = new ushort[ 4 ];

		private RuntimeMovieClip mc;
		private byte shirtBoneId;
		/// <summary>
		/// Walks names in OnLoopCompleted; Tick keeps its own index against regionId.Length.
		/// </summary>
		private int i;

		void Start( )
		{
			// The coroutine waits half a second before its first use of mc, so mc is assigned by
			// then.
			StartCoroutine( "Tick" );

			mc = this.gameObject.GetComponent<RuntimeMovieClip>( );

			mc.Started += (sender) => { Debug.Log( "STARTED" ); };
			mc.GotoAndPlay( names[i++], -1, -1, -1 );

			regionId[0] = mc.library.atlas.lookup[ "parts/clothes1" ];
			regionId[1] = mc.library.atlas.lookup[ "parts/clothes2" ];
			regionId[2] = mc.library.atlas.lookup[ "parts/clothes3" ];
			regionId[3] = mc.library.atlas.lookup[ "parts/clothes4" ];

			shirtBoneId = mc.GetBoneId( "clothes" );
		}

		void OnLoopCompleted( RuntimeMovieClip a, int loops )
		{
			if ( loops > 2 )
			{
				// Wraps after the last name, so the list starts over at stand.
				if ( i >= names.Length )
					i = 0;

				mc.GotoAndPlay( names[i++], -1, -1, -1 );
			}
		}

		IEnumerator Tick( )
		{
			int r = 0;
			while ( true )
			{
				yield return new WaitForSeconds( 0.5f );

				if ( r >= regionId.Length )
					r = 0;

				mc.NextAnim( -1, -1, -1 );
			}
		}
	}
}
