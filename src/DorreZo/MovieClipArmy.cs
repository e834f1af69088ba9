/*
 * Spawns count movie clip instances of one armature, each with a random skin, start animation,
 * speed and position, and lets the keyboard move this object. Whenever a spawned clip loops or
 * completes, PlayNext sends it to a random animation of the same armature, using the rand and
 * numAnims that Start set up.
 */
using System;
using UnityEngine;
using BelmeZa;
using Random = System.Random;

namespace DorreZo
{
	public sealed class MovieClipArmy : MonoBehaviour
	{
		// Number of montsers to pump
		public uint count = 1000;

		// Monster asset
		public MovieClipAsset asset;
		private Random rand;

		public bool autoPlay = false;
		public byte skeletonId;

		private int numSkins;
		private int numAnims;
		
		// Use this for initialization
		void Start( )
		{
			transform.position = new Vector3( 50f, 0.0f, -30f );

			// Skin and animation counts come from armature skeletonId, which the clips are created with.
			numSkins = asset.library.skeletons.armatures[skeletonId].skins.Length;
			numAnims = asset.library.skeletons.armatures[skeletonId].anims.Length;

			this.rand = new Random( );

			// Each monster is a new root GameObject, not a child of this one, so Update's movement
			// does not carry them along.
			for ( int i = 0; i < count; i++ )
			{
				var monster = new GameObject( );

				RuntimeMovieClip clip = monster.AddComponent<RuntimeMovieClip>( );
				// rand.Next(n) yields 0 to n-1, so skin and animation indices stay in range as
				// long as each count fits in a byte.
				clip.Init( asset.library, skeletonId, (byte) rand.Next( numSkins ), (byte) rand.Next( numAnims ), false, false, float.NaN, -1, true);
				clip.timeScale = UnityEngine.Random.value * 2.0f;
				clip.LoopCompleted += PlayNext;
				clip.Completed += PlayNext;
				clip.FrameEvent += LogEvent;

				// Spreads the monsters over x -50..50, y -10..10 and z -25..25 around the world
				// origin.
				monster.transform.position = new Vector3( UnityEngine.Random.value * 100.0f - 50.0f,
															UnityEngine.Random.value * 20.0f - 10.0f,
															 UnityEngine.Random.value * 50.0f - 25.0f );
			}
		}

		/// <summary>
		/// Picks any animation, possibly the one that just finished, and restarts playback on the
		/// same clip.
		/// </summary>
		void PlayNext( MovieClipSkeleton mc )
		{
			mc.GotoAndPlay( (byte) rand.Next( numAnims ), -1, -1, -1 );
		}

		void LogEvent( MovieClipSkeleton mc, string eventName )
		{
		}

		void Update( )
		{
			// Five units per second, or fifty with left Shift; at 60 frames per second that is
			// about 0.083 or 0.83 per frame.
			float speed = Time.deltaTime * 5f;

			if ( Input.GetKey( KeyCode.LeftShift ) )
				speed *= 10f;

			// autoPlay moves left every frame and adds to the A or Left Arrow step, so holding
			// that key doubles the leftward speed.
			if ( autoPlay )
			{
				transform.position = new Vector3( transform.position.x - speed,
															transform.position.y,
															transform.position.z );
			}

			if ( Input.GetKey( KeyCode.UpArrow ) || Input.GetKey( KeyCode.W ) )
			{
				transform.position = new Vector3( transform.position.x,
															transform.position.y + speed,
															transform.position.z );
			}
			if ( Input.GetKey( KeyCode.DownArrow ) || Input.GetKey( KeyCode.S ) )
			{
				transform.position = new Vector3( transform.position.x,
															transform.position.y - speed,
															transform.position.z );
			}
			if ( Input.GetKey( KeyCode.LeftArrow ) || Input.GetKey( KeyCode.A ) )
			{
				transform.position = new Vector3( transform.position.x - speed,
															transform.position.y,
															transform.position.z );
			}
			if ( Input.GetKey( KeyCode.RightArrow ) || Input.GetKey( KeyCode.D ) )
			{
				transform.position = new Vector3( transform.position.x + speed,
															transform.position.y,
															transform.position.z );
			}
			if ( Input.GetKey( KeyCode.PageUp ) || Input.GetKey( KeyCode.Q ) )
			{
				transform.position = new Vector3( transform.position.x,
															transform.position.y,
															transform.position.z + speed );
			}
			if ( Input.GetKey( KeyCode.PageDown ) || Input.GetKey( KeyCode.E ) )
			{
				transform.position = new Vector3( transform.position.x,
															transform.position.y,
															transform.position.z - speed);
			}

		}

	}
}
