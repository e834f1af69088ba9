/*
 * Exercises the DorreZo demo and debug components against a two-armature MovieClip library built
 * in code. Asset builds the library. Clip resets the Player scene, initialises a "jack" clip and
 * then attaches the components under test. RunFor advances simulated time. Each test reads its
 * results back through SmartSingleton<MovieClipSystem>, drawn gizmo shapes, captured GUI controls
 * or a UI Text. The timing checks rest on "stand" firing "step" at 0.25 s and looping every 0.5 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelmeZa;
using DorreZo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The DorreZo demo and debug components on the MovieClip runtime stand-in, with a small library built
/// here as a game's MovieClip asset holds it.
/// </summary>
public class MovieClipTests
{
	#region A game's MovieClip asset

	/// <summary>
	/// Maps each region name to its position in the argument list as a ushort id, so in Asset's
	/// atlas "jack/body" is 0 and "parts/clothes4" is 8. A repeated name makes ToDictionary throw.
	/// </summary>
	static MCTextureAtlas Atlas(params string[] aRegions)
	{
		return new MCTextureAtlas { lookup = aRegions.Select((x, i) => new { x, i }).ToDictionary(p => p.x, p => (ushort)p.i) };
	}

	/// <summary>
	/// Every display is 32 by 16 with its pivot at the centre, which the debug panel test reads
	/// back as its dimension. Calling it with no names gives a bone no displays.
	/// </summary>
	static MCDisplayData[] Show(params string[] aRegions)
	{
		return aRegions.Select(x => new MCDisplayData { name = x, width = 32, height = 16, pivot = new Vector2(16, 8) }).ToArray();
	}

	/// <summary>
	/// Starts with an empty timeline array so that an animation with no keys is still valid; Asset
	/// replaces it for "stand".
	/// </summary>
	static MCAnimationData Anim(string aName, int aFrames, params MCFrameEventData[] aEvents)
	{
		return new MCAnimationData { name = aName, duration = aFrames, timelines = new MCTimelineData[0], events = aEvents };
	}

	/// <summary>
	/// Armature 0 "jack": root > body > head_01, arm_r_01, clothes; two skins; the six animations
	/// DragonBoyController names, "stand" moving the body and changing clothes at frame 6 (0.25 s), with
	/// an event "step" there. Armature 1 "ray": one bone, one skin, one animation.
	/// </summary>
	static MovieClipAsset Asset()
	{
		var lStand = Anim("stand", 12, new MCFrameEventData { frame = 6, name = "step" });
		// Holds one entry per bone in bone order, with null where a bone has no keys. The body
		// moves over 12 frames, and the clothes slot switches to display 1 (parts/clothes2) after
		// 6 frames.
		lStand.timelines = new[]
		{
			null,
			new MCTimelineData { frames = new[] { new MCFrameData { duration = 12 }, new MCFrameData { y = 12 } } },
			null,
			null,
			new MCTimelineData { frames = new[] { new MCFrameData { duration = 6 }, new MCFrameData { duration = 6, displayIndex = 1 } } }
		};
		var lJack = new MCArmatureData
		{
			name = "jack",
			bones = new[]
			{
				new MCBoneData { name = "root", displayIndex = -1 },
				new MCBoneData { name = "body", parentId = 0, y = 100 },
				new MCBoneData { name = "head_01", parentId = 1, y = 150 },
				new MCBoneData { name = "arm_r_01", parentId = 1, x = 40, y = 120, skewX = 90, skewY = 90 },
				new MCBoneData { name = "clothes", parentId = 1, y = 90 }
			},
			skins = new[]
			{
				new MCSkinData { displays = new[] { Show(), Show("jack/body"), Show("jack/head_01"), Show("jack/arm_r_01"), Show("parts/clothes1", "parts/clothes2") } },
				new MCSkinData { displays = new[] { Show(), Show("jack/body"), Show("ray/head_01"), Show("jack/arm_r_01"), Show("parts/clothes3") } }
			},
			anims = new[] { lStand, Anim("walk", 24), Anim("squat", 6), Anim("jump", 12), Anim("fall", 12), Anim("fallEnd", 6) }
		};
		var lRay = new MCArmatureData
		{
			name = "ray",
			bones = new[] { new MCBoneData { name = "root" } },
			skins = new[] { new MCSkinData { displays = new[] { Show("ray/head_01") } } },
			anims = new[] { Anim("idle", 24) }
		};
		var lAsset = ScriptableObject.CreateInstance<MovieClipAsset>();
		lAsset.library = new MovieClipLibrary
		{
			atlas = Atlas("jack/body", "jack/head_01", "jack/arm_r_01", "ray/head_01", "ray/arm_r_01", "parts/clothes1", "parts/clothes2", "parts/clothes3", "parts/clothes4"),
			skeletons = new MCSkeletonData { armatures = new[] { lJack, lRay } }
		};
		return lAsset;
	}

	/// <summary>A fresh scene holding a "jack" clip playing aAnim, with the given components beside it.</summary>
	static RuntimeMovieClip Clip(byte aAnim, params Type[] aComponents)
	{
		// Clears the scene so that clips, singletons and time from earlier tests don't carry over.
		Player.Reset();
		var lObject = new GameObject("jack");
		var lClip = lObject.AddComponent<RuntimeMovieClip>();
		// Armature 0 is "jack", and aAnim indexes its anims array, so 0 is "stand" and 3 is
		// "jump".
		lClip.Init(Asset().library, 0, 0, aAnim, false, false, float.NaN, -1, true);
		// The components are attached only after Init, so each one sees a clip that is already set
		// up.
		foreach (Type lType in aComponents)
		{
			lObject.AddComponent(lType);
		}
		return lClip;
	}

	static void RunFor(float aSeconds)
	{
		// The 1e-4 s slack stops float rounding in the accumulated time from adding one more frame
		// past the end.
		float lEnd = Time.time + aSeconds;
		Player.RunUntil(() => Time.time >= lEnd - 1e-4f);
	}

	#endregion

	[Fact]
	public void ArmySpawnsClipsOfItsArmatureAndItsRigMovesWithTheKeys()
	{
		Player.Reset();
		var lArmy = new GameObject("army").AddComponent<MovieClipArmy>();
		lArmy.asset = Asset();
		lArmy.count = 20;
		// Armature index 1 is "ray", and every spawned clip must report that name.
		lArmy.skeletonId = 1;
		Player.Run(2);

		var lSystem = SmartSingleton<MovieClipSystem>.instance;
		for (int i = 0; i < 20; i++)
		{
			var lClip = lSystem.GetMovieClip(i);
			Assert.Equal("ray", lClip.skeletonName);
			Assert.True(lClip.isCreated);
			Assert.InRange(lClip.timeScale, 0f, 2f);
		}

		// Both positions are checked against x = 50 plus multiples of one Time.deltaTime, so the
		// two frames must share the same step.
		Player.PressKey(KeyCode.D);
		Player.Frame();
		Assert.Equal(50f + Time.deltaTime * 5f, lArmy.transform.position.x, 3);
		Player.PressKey(KeyCode.LeftShift);
		Player.Frame();
		Assert.Equal(50f + Time.deltaTime * 55f, lArmy.transform.position.x, 3);
	}

	[Fact]
	public void DragonBoyPlaysStandLogsStartedAndStepsEveryHalfSecond()
	{
		var lLog = new List<string>();
		Application.LogCallback lListener = (aCondition, aStack, aType) => lLog.Add(aCondition);
		Application.logMessageReceived += lListener;
		try
		{
			// Starts on "jump" (index 3), so the first frame's switch to "stand" (animId 0) can be
			// seen.
			var lClip = Clip(3, typeof(DragonBoyController));
			Player.Frame();
			var lSystem = SmartSingleton<MovieClipSystem>.instance;
			Assert.Equal(0, lSystem.GetState(lClip.skeletonId).animId);
			Assert.Contains(lLog, x => x.Contains("STARTED"));

			// Each further half second must advance animId by one, from 0 to 1 to 2.
			RunFor(0.5f);
			Assert.Equal(1, lSystem.GetState(lClip.skeletonId).animId);
			RunFor(0.5f);
			Assert.Equal(2, lSystem.GetState(lClip.skeletonId).animId);
		}
		finally
		{
			// Unhooked in finally, so a failed assertion doesn't leave the listener feeding this
			// list during later tests.
			Application.logMessageReceived -= lListener;
		}
	}

	[Fact]
	public void CustomControllerSwapsTheHeadAndArmBetweenBothAtlasesEveryTwoSeconds()
	{
		var lClip = Clip(0);
		var lController = lClip.gameObject.AddComponent<CustomController>();
		lController.asset = ScriptableObject.CreateInstance<MovieClipAsset>();
		// A second atlas whose "ray" regions sit at ids 5 and 6. A swapped visual must carry this
		// atlas for the name lookup to find them.
		lController.asset.library = new MovieClipLibrary { atlas = Atlas("a", "b", "c", "d", "e", "ray/arm_r_01", "ray/head_01") };
		Player.Frame();
		var lSlots = SmartSingleton<MovieClipSystem>.instance.GetSlots(lClip.skeletonId);
		// Slots 2 and 3 are head_01 and arm_r_01. Each shown visual's regionId is turned back into
		// a name by searching that visual's own atlas lookup.
		Func<string> lShown = () => string.Join(" ", new[] { 2, 3 }.Select(j => lSlots[j].visuals[lSlots[j].currentDisplay]).Select(v => v.atlas.lookup.First(x => x.Value == v.regionId).Key));

		Assert.Equal("jack/head_01 jack/arm_r_01", lShown());
		RunFor(2f);
		Assert.Equal("ray/head_01 ray/arm_r_01", lShown());
		RunFor(2f);
		Assert.Equal("jack/head_01 jack/arm_r_01", lShown());
	}

	[Fact]
	public void ShowBonesDebugDrawsEachBoneAndALineToItsParent()
	{
		var lClip = Clip(0, typeof(MovieClipShowBonesDebug));
		lClip.transform.position = new Vector3(1, 2, 0);
		Player.Run(2);

		var lShapes = Player.DrawGizmos();
		var lSpheres = lShapes.Where(x => !x.isLine).ToList();
		var lLines = lShapes.Where(x => x.isLine).ToList();
		// There is one sphere per bone, and the root's sphere sits at the object's position.
		Assert.Equal(5, lSpheres.Count);
		Assert.Equal(new Vector3(1, 2, 0), lSpheres[0].from);
		// The head's local y of 150 must appear 1.5 units below the body's sphere.
		Assert.Equal(-1.5f, lSpheres[2].from.y - lSpheres[1].from.y, 3);
		// Lines are child-to-parent pairs in bone order: body to root, then head, arm and clothes
		// each to body. The root draws no line.
		Assert.Equal(new[] { 1, 0, 2, 1, 3, 1, 4, 1 }.Select(i => lSpheres[i].from), lLines.SelectMany(x => new[] { x.from, x.to }));
	}

	[Fact]
	public void DebugEventsShowsTheClipsLastEvents()
	{
		// The debug events type is fetched by name from the assembly that holds MovieClipArmy.
		Clip(0, typeof(MovieClipArmy).Assembly.GetType("DorreZo.MovieClipDebugEvents"));
		// Over 2.3 s, "stand" fires step at 0.25, 0.75, 1.25, 1.75 and 2.25 s and LoopCompleted at
		// 0.5, 1, 1.5 and 2 s. That gives Started, then four step/loop pairs, then a last step.
		RunFor(2.3f);

		// Each row is a grey index followed by the event name in its colour. Group 1 captures the
		// colour and group 2 the name.
		var lShown = Player.GuiControls.Select(x => Regex.Match(x.Text, "^<color=grey><size=10> *[0-9]+:</size></color> <color=([a-z]+)>([A-Za-z]+)</color>$"));
		var lLoop = new[] { "silver step", "lightblue LoopCompleted" };
		Assert.Equal(new[] { "lightblue Started" }.Concat(Enumerable.Repeat(lLoop, 4).SelectMany(x => x)).Concat(new[] { "silver step" }), lShown.Select(x => x.Groups[1] + " " + x.Groups[2]));
	}

	[Fact]
	public void DebugInfoListsTheSlotsAndItsPanelShowsTheSelectedOne()
	{
		Clip(0, typeof(MovieClipDebugInfo));
		RunFor(0.3f);
		// Slot rows are told apart from other controls by their seven leading spaces, and each row
		// is split into columns on runs of spaces.
		var lRows = Player.GuiControls.Where(x => x.Text.StartsWith("       ")).Select(x => Regex.Split(x.Text.Trim(), " +")).ToList();
		Assert.Equal(new[] { "root", "body", "head_01", "arm_r_01", "clothes" }, lRows.Select(x => x[0]));
		Assert.Equal(new[] { "1", "1", "1", "0", "500" }, lRows[4].Skip(1).Take(5));

		Rect lHead = Player.GuiControls.First(x => x.Text.StartsWith("       head_01 ")).Rect;
		// Hovering and then pressing on the head_01 row selects it. The mouse is then moved
		// off-screen, and the panel is read on the following frame.
		Player.MoveMouse(lHead.center);
		Player.MouseDown(lHead.center);
		Player.Frame();
		Player.MoveMouse(new Vector2(-1, -1));
		Player.Frame();
		var lPanel = Player.GuiControls.Select(x => x.Text).ToList();
		Assert.Contains("Name:      head_01", lPanel);
		Assert.Contains("Visual:    jack/head_01", lPanel);
		// The four vertices and the 32 by 16 size come from the single display that Show gives
		// every bone.
		Assert.Contains("Vertices:  4", lPanel);
		Assert.Contains("Dimension:   32   16", lPanel);
	}

	[Fact]
	public void FpsMeterWritesTheFrameRateEveryPeriod()
	{
		Player.Reset();
		var lMeter = new GameObject("fps").AddComponent<FpsMeter>();
		lMeter.frequency = 0.2f;
		Player.Run(10);
		var lText = lMeter.GetComponent<Text>();
		Assert.Equal(RenderMode.ScreenSpaceOverlay, lMeter.GetComponent<Canvas>().renderMode);
		Assert.NotNull(lText.font);
		// After ten frames nothing has been written yet; the next frame is expected to produce the
		// first reading.
		Assert.True(string.IsNullOrEmpty(lText.text));

		Player.Frame();
		// Either decimal separator is accepted. The comma is swapped for a dot so that the
		// invariant-culture parse works.
		Assert.Matches("^[0-9]+([.,][0-9]{1,2})? FPS$", lText.text);
		Assert.True(float.Parse(lText.text.Split(' ')[0].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture) > 0);
	}
}
