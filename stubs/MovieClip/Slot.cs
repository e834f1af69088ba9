// Stand-in for the skeletal "MovieClip" animation runtime: the per-clip state the system hands out.
using System;
using UnityEngine;

namespace BelmeZa
{
	public enum MCBlendMode
	{
		Normal,
		Add,
		Multiply,
		Screen
	}

	[Flags]
	public enum MCFlags
	{
		None = 0,
		Created = 1,
		Playing = 2,
		Completed = 4,
		FlipX = 8,
		FlipY = 16
	}

	[Flags]
	public enum MCBoneFlags
	{
		None = 0,
		Root = 1,
		Animated = 2,
		Visible = 4
	}

	/// <summary>
	/// A slot: what its bone shows now.
	/// </summary>
	public struct Slot
	{
		/// <summary>
		/// Index in visuals, or -1 when the slot shows nothing.
		/// </summary>
		public int currentDisplay;
		public MCVisual[] visuals;
		public MCSlotColor color;
		public Matrix3x2 globalTransformMatrix;
		public Vector2 pivot;
		public MCBlendMode blendMode;
		public int numVertices;
		public int width, height;
	}

	/// <summary>
	/// One display of a slot: an atlas region, or (regionId ushort.MaxValue) the nested clip skeletonId.
	/// </summary>
	public struct MCVisual
	{
		public ushort regionId;
		public int skeletonId;
		public MCTextureAtlas atlas;
	}

	public struct MCSlotColor
	{
		public Vector4 offset;
		public Vector4 multiplier;
	}

	/// <summary>
	/// Where a slot's timeline stands in the current animation.
	/// </summary>
	public struct MCTimeline
	{
		public int totalTimeMilSec;
		/// <summary>
		/// Negative while the animation has not reached the timeline's offset.
		/// </summary>
		public int currentTimeMilSec;
		/// <summary>
		/// The key frame in force, -1 without a timeline.
		/// </summary>
		public int currentFrameIndex;
		public float scale;
		public int offset;
	}

	/// <summary>
	/// Where a clip stands in its animation.
	/// </summary>
	public struct MCAnimState
	{
		public int animId;
		public int totalTimeMilSec;
		public float currentTimeMilSec;
		public int playTimes;
		public int currentPlayTimes;
		public float progress;
		public float speed;
	}

	public struct MCBone
	{
		public byte parentId;
		public Transform2D globalTransformBone;
		internal Matrix3x2 matrix;
		internal bool done;
	}
}
