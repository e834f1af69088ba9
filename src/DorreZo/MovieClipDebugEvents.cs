/*
 * Keeps an on-screen log of a sibling RuntimeMovieClip's lifecycle and frame events, each stamped
 * with the frame count, and shows only the latest count entries.
 */
using UnityEngine;
using System.Collections.Generic;
using BelmeZa;
using System.Linq;

namespace DorreZo
{
	class MovieClipDebugEvents : MonoBehaviour
	{
		private IList<string> events = new List<string>( );
		public uint count = 10;

		private const string fmt = "<color=grey><size=10>{0,7}:</size></color> <color={2}>{1}</color>";
		private static GUIStyle style;

		private RuntimeMovieClip mc;

		void Start( )
		{
			mc = GetComponent<RuntimeMovieClip>( );

			if ( mc != null )
			{
				mc.Created += Handler( "Created" );
				mc.Started += Handler( "Started" );
				mc.Completed += Handler( "Completed" );
				mc.LoopCompleted += Handler( "LoopCompleted" );
				mc.FrameEvent += Handler;
			}

			if ( style == null )
				style = new GUIStyle( "label" ) { richText = true };
		}

		/// <summary>
		/// Each call returns a new delegate that captures name, so the four lifecycle events are
		/// logged under their own labels in light blue; the overload below logs frame events in
		/// silver.
		/// </summary>
		MovieClipSkeleton.EventHandler Handler( string name ) 
		{ 
			return ( s ) => Event( name, "lightblue" ); 
		}
		void Handler( MovieClipSkeleton s, string e ) 
		{ 
			Event( e, "silver" ); 
		}

		void Event( string name, string color )
		{
			events.Add( string.Format( fmt, Time.frameCount, name, color ) );
		}

		void OnGUI( )
		{
			if ( !enabled || mc == null )
				return;

			// Trimming happens here rather than on add, so entries can pile up between GUI passes;
			// with count 10 and 13 entries, Skip(3) keeps the newest ten.
			if ( events.Count > count )
				events = events.Skip( events.Count - (int) count ).ToList( );

			GUILayout.BeginVertical( "box" );

			foreach ( var entry in events )
				GUILayout.Label( entry, style );

			GUILayout.EndVertical( );
		}
	}
}
