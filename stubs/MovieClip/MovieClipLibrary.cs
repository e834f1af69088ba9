// Stand-in for the skeletal "MovieClip" animation runtime: the library data a game's MovieClip asset holds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// What a MovieClip asset holds: one texture atlas and the armatures drawn from it.
	/// </summary>
	[Serializable]
	public class MovieClipLibrary
	{
		public MCTextureAtlas atlas;
		public MCSkeletonData skeletons;
	}

	/// <summary>
	/// The atlas as the runtime sees it: region names mapped to region ids.
	/// </summary>
	[Serializable]
	public class MCTextureAtlas
	{
		public Dictionary<string, ushort> lookup;
	}

	[Serializable]
	public class MCSkeletonData
	{
		public MCArmatureData[] armatures;
	}

	/// <summary>
	/// An armature: its bones (each bone carries one slot, of the same index), skins and animations.
	/// </summary>
	[Serializable]
	public class MCArmatureData
	{
		public string name;
		public int frameRate = 24;
		public MCBoneData[] bones;
		public MCSkinData[] skins;
		public MCAnimationData[] anims;

		private Dictionary<string, byte> m_BoneLookup;

		/// <summary>
		/// Bone names mapped to bone ids (their index in bones).
		/// </summary>
		public IDictionary<string, byte> boneLookup
		{
			get
			{
				if ( m_BoneLookup == null )
				{
					m_BoneLookup = new Dictionary<string, byte>( );

					for ( int i = 0; i < bones.Length; i++ )
						m_BoneLookup.Add( bones[i].name, (byte) i );
				}

				return m_BoneLookup;
			}
		}
	}

	/// <summary>
	/// The setup pose of a bone and of its slot.
	/// </summary>
	[Serializable]
	public class MCBoneData
	{
		public string name;
		public byte parentId = byte.MaxValue;
		public float x, y, skewX, skewY, scaleX = 1, scaleY = 1;
		/// <summary>
		/// The display the slot shows when no timeline sets one; -1 shows nothing.
		/// </summary>
		public int displayIndex;
		public MCBlendMode blendMode;
	}

	/// <summary>
	/// A skin gives each slot (by bone index) its list of displays.
	/// </summary>
	[Serializable]
	public class MCSkinData
	{
		public MCDisplayData[][] displays;
	}

	/// <summary>
	/// A display is an atlas region, or another armature of the library played as a nested clip.
	/// </summary>
	[Serializable]
	public class MCDisplayData
	{
		/// <summary>
		/// The region name in the atlas, or the armature name when isArmature is set.
		/// </summary>
		public string name;
		public bool isArmature;
		public Vector2 pivot;
		public int width, height;
	}

	[Serializable]
	public class MCAnimationData
	{
		public string name;
		/// <summary>
		/// Length in frames of the armature's frame rate.
		/// </summary>
		public int duration;
		/// <summary>
		/// How many times it plays; 0 loops for ever.
		/// </summary>
		public int playTimes;
		/// <summary>
		/// One timeline per bone index; a missing one keeps the bone in its setup pose.
		/// </summary>
		public MCTimelineData[] timelines;
		public MCFrameEventData[] events;
	}

	/// <summary>
	/// Key frames of one bone and its slot. The timeline starts offset frames into the animation and
	/// runs scale times as fast.
	/// </summary>
	[Serializable]
	public class MCTimelineData
	{
		public float scale = 1;
		public int offset;
		public MCFrameData[] frames;
	}

	/// <summary>
	/// A key frame, relative to the setup pose; the transform tweens to the next key.
	/// </summary>
	[Serializable]
	public class MCFrameData
	{
		public int duration;
		public float x, y, skewX, skewY, scaleX = 1, scaleY = 1;
		public int displayIndex;
		public Vector4 colorOffset;
		public Vector4 colorMultiplier = new Vector4( 1, 1, 1, 1 );
	}

	[Serializable]
	public class MCFrameEventData
	{
		public int frame;
		public string name;
	}
}
