// Stand-in for the skeletal "MovieClip" animation runtime: a clip component, played by the MovieClipSystem.
using System;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// A clip of the scene. Its state lives in the MovieClipSystem under skeletonId; the system creates
	/// it on its next frame, advances it on the frame clock and raises the events.
	/// </summary>
	public class MovieClipSkeleton : MonoBehaviour
	{
		public delegate void EventHandler( MovieClipSkeleton aSender );
		public delegate void FrameEventHandler( MovieClipSkeleton aSender, string aEventName );

		public event EventHandler Created;
		public event EventHandler Started;
		public event EventHandler Completed;
		public event EventHandler LoopCompleted;
		public event FrameEventHandler FrameEvent;

		/// <summary>
		/// Speed of the clip; 1 plays at the animation's frame rate.
		/// </summary>
		public float timeScale = 1;

		internal MovieClipSystem m_System;

		public MovieClipLibrary library { get; protected set; }
		/// <summary>
		/// The armature's index in the library.
		/// </summary>
		public byte skeletonDataId { get; protected set; }
		/// <summary>
		/// The clip's id in the MovieClipSystem, -1 before Init.
		/// </summary>
		public int skeletonId { get; internal set; } = -1;
		public bool isCreated { get; internal set; }

		public string skeletonName
		{
			get { return library.skeletons.armatures[skeletonDataId].name; }
		}

		/// <summary>
		/// Plays animation aAnimId from aTime seconds (negative: the start), over aDuration seconds
		/// (not positive: its own length), aPlayTimes times (negative: its own count, 0: for ever).
		/// </summary>
		public void GotoAndPlay( byte aAnimId, float aTime, float aDuration, int aPlayTimes )
		{
			m_System.Play( skeletonId, aAnimId, aTime, aDuration, aPlayTimes, true );
		}

		public void GotoAndPlay( string aName, float aTime, float aDuration, int aPlayTimes )
		{
			int lAnimId = Array.FindIndex( library.skeletons.armatures[skeletonDataId].anims, x => x.name == aName );

			if ( lAnimId < 0 )
				throw new ArgumentException( "No animation named " + aName + " in " + skeletonName );

			GotoAndPlay( (byte) lAnimId, aTime, aDuration, aPlayTimes );
		}

		/// <summary>
		/// Plays the armature's next animation, after the last the first.
		/// </summary>
		public void NextAnim( float aTime, float aDuration, int aPlayTimes )
		{
			int lCount = library.skeletons.armatures[skeletonDataId].anims.Length;
			GotoAndPlay( (byte) ( ( m_System.GetState( skeletonId ).animId + 1 ) % lCount ), aTime, aDuration, aPlayTimes );
		}

		internal void RaiseCreated( ) { Created?.Invoke( this ); }
		internal void RaiseStarted( ) { Started?.Invoke( this ); }
		internal void RaiseCompleted( ) { Completed?.Invoke( this ); }
		internal void RaiseLoopCompleted( ) { LoopCompleted?.Invoke( this ); }
		internal void RaiseFrameEvent( string aName ) { FrameEvent?.Invoke( this, aName ); }

		protected void OnDestroy( )
		{
			if ( m_System != null )
				m_System.Unregister( skeletonId );
		}
	}
}
