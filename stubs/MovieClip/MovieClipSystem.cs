// Stand-in for the skeletal "MovieClip" animation runtime: the system that creates and plays every clip; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// Holds the state of every clip under its skeletonId. Each frame it creates the clips registered
	/// since, advances the playing ones by Time.deltaTime, raises their events and poses their bones
	/// and slots.
	/// </summary>
	public sealed class MovieClipSystem : MonoBehaviour
	{
		private sealed class Entry
		{
			public MovieClipSkeleton clip;
			public MovieClipLibrary library;
			public MCArmatureData armature;
			public MCSkinData skin;
			public MCFlags flags;
			public MCAnimState state;
			/// <summary>
			/// Set by Play: Started is still to be raised, and events on the start time fire.
			/// </summary>
			public bool fresh;
			/// <summary>
			/// Counts Play calls, so that an event handler that plays another animation ends the step.
			/// </summary>
			public int version;
			public MCBoneFlags[] boneFlags;
			public Slot[] slots;
			public MCTimeline[] timelines;
			public MCBone[] bones;
			public Matrix3x2[] locals;
		}

		private readonly List<Entry> m_Entries = new List<Entry>( );

		#region State handed out
		public MovieClipSkeleton GetMovieClip( int aSkeletonId ) { return m_Entries[aSkeletonId].clip; }
		public MCAnimState GetState( int aSkeletonId ) { return m_Entries[aSkeletonId].state; }
		public MCFlags GetFlags( int aSkeletonId ) { return m_Entries[aSkeletonId].flags; }
		public MCBoneFlags[] GetBoneFlags( int aSkeletonId ) { return m_Entries[aSkeletonId].boneFlags; }
		public Slot[] GetSlots( int aSkeletonId ) { return m_Entries[aSkeletonId].slots; }
		public MCTimeline[] GetTimelines( int aSkeletonId ) { return m_Entries[aSkeletonId].timelines; }
		public MCBone[] GetBones( int aSkeletonId ) { return m_Entries[aSkeletonId].bones; }
		#endregion

		internal int Register( MovieClipSkeleton aClip, byte aSkinId, bool aFlipX, bool aFlipY )
		{
			var lArmature = aClip.library.skeletons.armatures[aClip.skeletonDataId];

			m_Entries.Add( new Entry
			{
				clip = aClip,
				library = aClip.library,
				armature = lArmature,
				skin = lArmature.skins[aSkinId],
				flags = ( aFlipX ? MCFlags.FlipX : MCFlags.None ) | ( aFlipY ? MCFlags.FlipY : MCFlags.None )
			} );

			aClip.isCreated = false;
			return m_Entries.Count - 1;
		}

		internal void Unregister( int aSkeletonId )
		{
			m_Entries[aSkeletonId] = null;
		}

		internal void Play( int aSkeletonId, byte aAnimId, float aTime, float aDuration, int aPlayTimes, bool aPlaying )
		{
			var lEntry = m_Entries[aSkeletonId];
			var lAnim = lEntry.armature.anims[aAnimId];
			int lTotal = lAnim.duration * 1000 / lEntry.armature.frameRate;
			float lTime = float.IsNaN( aTime ) || aTime < 0 ? 0 : Math.Min( aTime * 1000, lTotal );

			lEntry.state = new MCAnimState
			{
				animId = aAnimId,
				totalTimeMilSec = lTotal,
				currentTimeMilSec = lTime,
				playTimes = aPlayTimes >= 0 ? aPlayTimes : lAnim.playTimes,
				progress = lTotal > 0 ? lTime / lTotal : 0,
				speed = aDuration > 0 && lTotal > 0 ? lTotal / ( aDuration * 1000 ) : 1
			};
			lEntry.flags = ( lEntry.flags & ( MCFlags.Created | MCFlags.FlipX | MCFlags.FlipY ) ) | ( aPlaying ? MCFlags.Playing : MCFlags.None );
			lEntry.fresh = aPlaying;
			lEntry.version++;
		}

		void Update( )
		{
			// Clips made by the handlers (nested ones too) join the loop and are created this frame.
			for ( int i = 0; i < m_Entries.Count; i++ )
			{
				var lEntry = m_Entries[i];

				if ( lEntry == null )
					continue;

				if ( ( lEntry.flags & MCFlags.Created ) == 0 )
					Create( lEntry );

				if ( m_Entries[i] == lEntry )
					Advance( lEntry );

				if ( m_Entries[i] == lEntry )
					Pose( lEntry );
			}
		}

		private void Create( Entry aEntry )
		{
			var lArmature = aEntry.armature;
			var lSkin = aEntry.skin;
			int lCount = lArmature.bones.Length;

			aEntry.boneFlags = new MCBoneFlags[lCount];
			aEntry.slots = new Slot[lCount];
			aEntry.timelines = new MCTimeline[lCount];
			aEntry.bones = new MCBone[lCount];
			aEntry.locals = new Matrix3x2[lCount];

			for ( int j = 0; j < lCount; j++ )
			{
				aEntry.bones[j].parentId = lArmature.bones[j].parentId;
				aEntry.slots[j].blendMode = lArmature.bones[j].blendMode;

				var lDisplays = lSkin.displays != null && j < lSkin.displays.Length && lSkin.displays[j] != null ? lSkin.displays[j] : new MCDisplayData[0];
				var lVisuals = aEntry.slots[j].visuals = new MCVisual[lDisplays.Length];

				for ( int k = 0; k < lDisplays.Length; k++ )
				{
					if ( lDisplays[k].isArmature )
					{
						var lNested = new GameObject( lDisplays[k].name );
						lNested.transform.SetParent( aEntry.clip.transform, false );

						var lClip = lNested.AddComponent<RuntimeMovieClip>( );
						lClip.Init( aEntry.library, (byte) Array.FindIndex( aEntry.library.skeletons.armatures, x => x.name == lDisplays[k].name ), 0, 0, false, false, float.NaN, -1, true );
						lVisuals[k] = new MCVisual { regionId = ushort.MaxValue, skeletonId = lClip.skeletonId };
					}
					else
					{
						lVisuals[k] = new MCVisual { regionId = aEntry.library.atlas.lookup[lDisplays[k].name], skeletonId = -1, atlas = aEntry.library.atlas };
					}
				}
			}

			aEntry.flags |= MCFlags.Created;
			aEntry.clip.isCreated = true;
			Pose( aEntry );
			aEntry.clip.RaiseCreated( );
		}

		/// <summary>
		/// Moves the clip's time on by this frame's step, through loop ends, raising Started, the frame
		/// events passed, LoopCompleted and Completed. Stops where a handler plays another animation.
		/// </summary>
		private void Advance( Entry aEntry )
		{
			if ( ( aEntry.flags & MCFlags.Playing ) == 0 )
				return;

			var lClip = aEntry.clip;
			int lVersion = aEntry.version;
			bool lFromIncluded = aEntry.fresh;

			if ( aEntry.fresh )
			{
				aEntry.fresh = false;
				lClip.RaiseStarted( );

				if ( aEntry.version != lVersion )
					return;
			}

			int lTotal = aEntry.state.totalTimeMilSec;
			float lFrom = aEntry.state.currentTimeMilSec;
			float lTo = lFrom + Time.deltaTime * lClip.timeScale * aEntry.state.speed * 1000;

			while ( true )
			{
				if ( !RaiseFrameEvents( aEntry, lFrom, Math.Min( lTo, lTotal ), lFromIncluded, lVersion ) )
					return;

				if ( lTo < lTotal )
				{
					aEntry.state.currentTimeMilSec = lTo;
					break;
				}

				aEntry.state.currentPlayTimes++;

				if ( aEntry.state.playTimes > 0 && aEntry.state.currentPlayTimes >= aEntry.state.playTimes )
				{
					aEntry.state.currentTimeMilSec = lTotal;
					aEntry.state.progress = 1;
					aEntry.flags = ( aEntry.flags & ~MCFlags.Playing ) | MCFlags.Completed;
					lClip.RaiseCompleted( );
					return;
				}

				lTo = lTotal > 0 ? lTo - lTotal : 0;
				lFrom = 0;
				lFromIncluded = true;
				aEntry.state.currentTimeMilSec = lTo;
				lClip.RaiseLoopCompleted( );

				if ( aEntry.version != lVersion || lTotal == 0 )
					return;
			}

			aEntry.state.progress = lTotal > 0 ? aEntry.state.currentTimeMilSec / lTotal : 0;
		}

		/// <summary>
		/// Raises the events whose frame time lies in (aFrom, aTo], or [aFrom, aTo] from a start;
		/// false when a handler played another animation.
		/// </summary>
		private bool RaiseFrameEvents( Entry aEntry, float aFrom, float aTo, bool aFromIncluded, int aVersion )
		{
			var lEvents = aEntry.armature.anims[aEntry.state.animId].events;

			if ( lEvents == null )
				return true;

			foreach ( var lEvent in lEvents )
			{
				float lTime = lEvent.frame * 1000f / aEntry.armature.frameRate;

				if ( ( lTime > aFrom || ( aFromIncluded && lTime == aFrom ) ) && lTime <= aTo )
				{
					aEntry.clip.RaiseFrameEvent( lEvent.name );

					if ( aEntry.version != aVersion )
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Sets each bone and slot from the setup pose and the current animation's key frames.
		/// </summary>
		private void Pose( Entry aEntry )
		{
			var lArmature = aEntry.armature;
			var lAnim = lArmature.anims[aEntry.state.animId];
			float lFrameTime = 1000f / lArmature.frameRate;

			for ( int j = 0; j < lArmature.bones.Length; j++ )
			{
				var lBone = lArmature.bones[j];
				var lTimeline = lAnim.timelines != null && j < lAnim.timelines.Length ? lAnim.timelines[j] : null;
				float x = lBone.x, y = lBone.y, lSkewX = lBone.skewX, lSkewY = lBone.skewY, lScaleX = lBone.scaleX, lScaleY = lBone.scaleY;
				int lDisplay = lBone.displayIndex;
				var lColor = new MCSlotColor { offset = new Vector4( 0, 0, 0, 0 ), multiplier = new Vector4( 1, 1, 1, 1 ) };
				var lFlags = lBone.parentId == byte.MaxValue ? MCBoneFlags.Root : MCBoneFlags.None;

				if ( lTimeline == null || lTimeline.frames == null || lTimeline.frames.Length == 0 )
				{
					aEntry.timelines[j] = new MCTimeline { currentFrameIndex = -1, scale = 1 };
				}
				else
				{
					var lFrames = lTimeline.frames;
					float lTotal = 0;

					foreach ( var lFrame in lFrames )
						lTotal += lFrame.duration * lFrameTime;

					float lTime = ( aEntry.state.currentTimeMilSec - lTimeline.offset * lFrameTime ) * lTimeline.scale;
					float lAt = Math.Max( 0, Math.Min( lTime, lTotal ) );
					float lStart = 0;
					int k = 0;

					while ( k < lFrames.Length - 1 && lAt >= lStart + lFrames[k].duration * lFrameTime )
						lStart += lFrames[k++].duration * lFrameTime;

					var lKey = lFrames[k];
					var lNext = k + 1 < lFrames.Length ? lFrames[k + 1] : lKey;
					float w = lKey.duration > 0 ? Math.Min( 1, ( lAt - lStart ) / ( lKey.duration * lFrameTime ) ) : 0;

					x += lKey.x + ( lNext.x - lKey.x ) * w;
					y += lKey.y + ( lNext.y - lKey.y ) * w;
					lSkewX += lKey.skewX + ( lNext.skewX - lKey.skewX ) * w;
					lSkewY += lKey.skewY + ( lNext.skewY - lKey.skewY ) * w;
					lScaleX *= lKey.scaleX + ( lNext.scaleX - lKey.scaleX ) * w;
					lScaleY *= lKey.scaleY + ( lNext.scaleY - lKey.scaleY ) * w;
					lDisplay = lKey.displayIndex;
					lColor = new MCSlotColor { offset = lKey.colorOffset, multiplier = lKey.colorMultiplier };
					lFlags |= MCBoneFlags.Animated;

					aEntry.timelines[j] = new MCTimeline
					{
						totalTimeMilSec = (int) lTotal,
						currentTimeMilSec = (int) lTime,
						currentFrameIndex = k,
						scale = lTimeline.scale,
						offset = lTimeline.offset
					};
				}

				aEntry.locals[j] = Matrix3x2.FromTransform( x, y, lSkewX, lSkewY, lScaleX, lScaleY );
				aEntry.bones[j].done = false;

				ref var lSlot = ref aEntry.slots[j];
				lSlot.currentDisplay = lDisplay >= 0 && lDisplay < lSlot.visuals.Length ? lDisplay : -1;
				lSlot.color = lColor;

				if ( lSlot.currentDisplay == -1 )
				{
					lSlot.numVertices = lSlot.width = lSlot.height = 0;
					lSlot.pivot = new Vector2( 0, 0 );
				}
				else
				{
					var lData = aEntry.skin.displays[j][lSlot.currentDisplay];
					lSlot.numVertices = lSlot.visuals[lSlot.currentDisplay].regionId == ushort.MaxValue ? 0 : 4;
					lSlot.width = lData.width;
					lSlot.height = lData.height;
					lSlot.pivot = lData.pivot;
					lFlags |= MCBoneFlags.Visible;
				}

				aEntry.boneFlags[j] = lFlags;
			}

			var lRoot = Matrix3x2.FromTransform( 0, 0, 0, 0, ( aEntry.flags & MCFlags.FlipX ) != 0 ? -1 : 1, ( aEntry.flags & MCFlags.FlipY ) != 0 ? -1 : 1 );

			for ( int j = 0; j < lArmature.bones.Length; j++ )
				PoseBone( aEntry, j, lRoot );
		}

		/// <summary>
		/// Places bone aIndex in the clip's space, after its parent (which may come later).
		/// </summary>
		private static void PoseBone( Entry aEntry, int aIndex, Matrix3x2 aRoot )
		{
			ref var lBone = ref aEntry.bones[aIndex];

			if ( lBone.done )
				return;

			if ( lBone.parentId != byte.MaxValue )
				PoseBone( aEntry, lBone.parentId, aRoot );

			var lParent = lBone.parentId != byte.MaxValue ? aEntry.bones[lBone.parentId].matrix : aRoot;

			lBone.matrix = Matrix3x2.Multiply( lParent, aEntry.locals[aIndex] );
			lBone.matrix.ToTransform( ref lBone.globalTransformBone );
			lBone.done = true;
			aEntry.slots[aIndex].globalTransformMatrix = lBone.matrix;
		}
	}
}
