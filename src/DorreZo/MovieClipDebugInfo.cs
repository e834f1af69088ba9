/*
 * Draws a per-bone table for the sibling RuntimeMovieClip, with colour swatches, timeline timing
 * and flags, and lets the user pick a row by hovering or lock it by clicking. Awake adds a hidden
 * MovieClipDebugInfoPanel, which reads selection, mc and width from this component to show the
 * picked slot beside the table; the pick also goes to MovieClipShowBonesDebug. Click and tooltip
 * state carry across the several OnGUI calls per frame and are settled in the Repaint pass.
 */
using System.Collections.Generic;
using System.Linq;
using BelmeZa;
using UnityEngine;

namespace DorreZo
{
	public sealed class MovieClipDebugInfo : MonoBehaviour
	{
		/// <summary>
		/// Shared by every instance and by the panel; the first Start creates them.
		/// </summary>
		internal static GUIStyle colorStyle;
		internal static GUIStyle style;

		private MovieClipDebugInfoPanel panel;
		internal MovieClipShowBonesDebug debug;
		internal RuntimeMovieClip mc;
		internal int selection;

		public bool showBoneInfo = true;
		public uint padding = 300;

		private bool lockSelection;
		private bool clicked;
		private bool colorHovered;
		private string colorTooltip;
		private Rect colorPosition;
		private Vector2 scrollPosition;

		/// <summary>
		/// Width of the table box from the last Repaint; the panel shifts its drawing right by this
		/// amount.
		/// </summary>
		internal float width;

		void OnDestroy( )
		{
			Destroy( panel );
		}

		void OnDisable( )
		{
			panel.enabled = false;
		}
		void OnEnable( )
		{
			panel.enabled = showBoneInfo;
		}

		void Update( )
		{
			panel.enabled = showBoneInfo;
		}

		void Awake( )
		{
			// Added in Awake so it exists before OnEnable touches it; it is hidden and not saved
			// with the scene.
			panel = gameObject.AddComponent<MovieClipDebugInfoPanel>( ).Init( this );
			panel.enabled = enabled;
			panel.hideFlags = HideFlags.HideAndDontSave;
		}

		void Start( )
		{
			mc = GetComponent<RuntimeMovieClip>( );
			debug = GetComponent<MovieClipShowBonesDebug>( );

			if ( style == null )
			{
				style = new GUIStyle { font = Resources.Load<Font>( "MovieClips/Courrier New" ), fontSize = 12, fixedHeight = 12 };
				style.normal.textColor = Color.white;
			}

			if ( colorStyle == null )
			{
				colorStyle = new GUIStyle( "button" );
				colorStyle.normal.background = Texture2D.whiteTexture;
				colorStyle.focused.background = Texture2D.whiteTexture;
				colorStyle.hover.background = Texture2D.whiteTexture;
			}
		}

		internal static string BoneName( int index, IDictionary<string, byte> lookup )
		{
			// Reverse lookup by linear scan; First throws if no bone has this index.
			return lookup.First( x => x.Value == index ).Key;
		}
		internal static string VisualName( ref Slot slot )
		{
			if ( slot.currentDisplay == -1 )
				return "<none>";

			var regionId = slot.visuals[slot.currentDisplay].regionId;
			var sys = SmartSingleton<MovieClipSystem>.instance;

			// ushort.MaxValue marks a visual that is another skeleton, so the name shown is that
			// clip's skeleton name.
			if ( regionId == ushort.MaxValue )
				return sys.GetMovieClip( slot.visuals[slot.currentDisplay].skeletonId ).skeletonName;

			var lookup = slot.visuals[slot.currentDisplay].atlas.lookup;

			if ( lookup == null )
				return "<no name>";

			return lookup.First( x => x.Value == regionId ).Key;
		}

		void OnGUI( )
		{
			if ( mc == null || !mc.isCreated )
				return;

			// A left click is recorded here and only acted on at the next Repaint, where the rows
			// are hit-tested.
			if ( Event.current.type == EventType.MouseDown && Event.current.button == 0 )
				clicked = true;

			GUILayout.BeginVertical( "box", GUILayout.MaxWidth( Screen.width - padding ) );

			scrollPosition = GUILayout.BeginScrollView( scrollPosition );

			var sys = SmartSingleton<MovieClipSystem>.instance;

			var anim = sys.GetState( mc.skeletonId );
			var boneFlags = sys.GetBoneFlags( mc.skeletonId );
			var slots = sys.GetSlots( mc.skeletonId );
			var timelines = sys.GetTimelines( mc.skeletonId );
			var boneLookup = mc.library.skeletons.armatures[mc.skeletonDataId].boneLookup;

			style.fontStyle = FontStyle.Normal;
			GUILayout.Label( string.Format( "Total Time: {0}  Play Times: {1}  Progess: {2,-10}  Flags: {3}", anim.totalTimeMilSec, anim.currentPlayTimes, anim.progress, sys.GetFlags( mc.skeletonId ) ), style );
			style.fontStyle = FontStyle.Bold;

			GUILayout.Space( 10 );
			GUILayout.Label( "Color  Bone Name                Frame Disp Scale Offset Total   Current Progress     Bone Flags", style );
			bool hover = false;
			var col = GUI.color;

			for ( var j = 0; j < slots.Length; j++ )
			{
				var total = timelines[j].totalTimeMilSec;
				var current = timelines[j].currentTimeMilSec;

				// Negative times show as 0 and feed the progress column: current 250 of total 1000
				// gives 0.25, and a total of zero gives 0.
				if ( current < 0 )
					current = 0;

				style.fontStyle = selection == j ? FontStyle.Bold : FontStyle.Normal;

				GUILayout.Label(
					string.Format(
						  "       {0,-24} {1,-5} {2,-4} {3,-5} {4,-6} {5,-7} {6,-7} {7,-12} {8,-10}",
						  BoneName( j, boneLookup ),
						  timelines[j].currentFrameIndex,
						  slots[j].currentDisplay,
						  timelines[j].scale,
						  timelines[j].offset,
						  total,
						  current,
						  total == 0 ? 0 : (float) current / total,
						  boneFlags[j] ),
					style );

				style.fontStyle = FontStyle.Normal;

				if ( Event.current.type == EventType.Repaint )
				{
					Rect lastRect = GUILayoutUtility.GetLastRect( );
					Rect rc = lastRect;
					DrawColor( rc, slots[j].color.offset );
					rc.x += 22;
					DrawColor( rc, slots[j].color.multiplier );

					GUI.color = col;

					// Only the first matching row is handled in each pass. When unlocked, the
					// hovered row becomes the selection and a click locks it; when locked, any
					// click clears and unlocks it, wherever the mouse is.
					if ( !hover )
					{
						var contains = lastRect.Contains( Event.current.mousePosition );

						if ( !lockSelection )
						{
							if ( contains )
							{
								lockSelection = clicked;
								hover = true;
								selection = j;
							}
						}
						else if ( clicked )
						{
							lockSelection = false;
							hover = true;
							selection = -1;
						}
					}
				}
			}

			GUILayout.EndScrollView( );

			GUILayout.EndVertical( );

			if ( Event.current.type == EventType.Repaint )
			{
				// With no lock and no hovered row, the selection clears, so it follows the mouse.
				if ( !lockSelection && !hover )
					selection = -1;

				if ( debug != null )
					debug.selectedIndex = selection;

				clicked = false;

				width = GUILayoutUtility.GetLastRect( ).width;
			}

			// Drawn last so the tooltip lies over the table; DrawColor sets the flag during this
			// same Repaint.
			if ( colorHovered )
			{
				colorHovered = false;
				GUI.color = Color.white;
				GUI.Box( colorPosition, colorTooltip );
			}
		}

		private void DrawColor( Rect rc, Vector4 color )
		{
			// A 14-pixel square in the colour's RGB at full opacity, then a 2-pixel bar whose grey
			// level shows w, black for 0 and white for 1.
			rc.width = 14;
			rc.height = 14;

			GUI.color = new Color( color.x, color.y, color.z, 1 );
			GUI.Box( rc, "", colorStyle );
			rc.x += 15;
			rc.width = 2;
			GUI.color = Color32.Lerp( Color.black, Color.white, color.w );
			GUI.Box( rc, "", colorStyle );

			rc.x -= 15;
			rc.width = 20;

			if ( Event.current.type != EventType.Repaint )
				return;

			// The 20-pixel hover area covers both the square and the bar; the tooltip box opens 14
			// pixels below it.
			if ( rc.Contains( Event.current.mousePosition ) )
			{
				rc.y += 14;
				colorHovered = true;
				colorTooltip = color.ToString( );
				colorPosition = rc;
				colorPosition.width = 200;
				colorPosition.height = 22;

				rc.y -= 14;
			}
		}
	}
}
