/*
 * Each test starts from a reset Player with a 1280 x 720 screen, a resolution config with heights
 * 360 and 720, and a new 16 x 8 sheet registered under a unique id. SD and HD atlas data both
 * point at that sheet, and Dispose resets Player again. Tests that share sprites first add an
 * AtlasMakerCacheManager, then step Player frames with RunUntil (at most 20) until the load
 * callbacks fire. SpriteDataController carries an atlas to its texture and then to sprites, and
 * the Igloo components built on it are checked through rects, borders, UVs, pixels and colors.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BelmeZa;
using BelmeZa.ScreenResolution;
using SpritesGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Atlas sprites and the Igloo components through a game's concrete classes, on a 16 x 8
/// sheet whose pixel (x, y) is (10x, 10y, 0, 255), in two resolutions: SD (360 high, the
/// reference) and HD (720 high, the screen's: twice the pixels per unit).
/// </summary>
public class SpritesTests : IDisposable
{
	private readonly Texture2D m_Sheet;
	private readonly AtlasData m_SD;
	private readonly AtlasData m_HD;
	private readonly GameAtlas m_Atlas;

	public SpritesTests()
	{
		Player.Reset();
		// A 720-high screen matches the second configured height, so the current resolution is
		// index 1 (HD) and the reference ratio is 720 / 360 = 2.
		Player.SetScreen(1280, 720, 96f);
		ResolutionIglooConfig lConfig = ScriptableObject.CreateInstance<ResolutionIglooConfig>();
		// Listed in the same order as GameResolution, so index 0 is SD and index 1 is HD.
		lConfig.m_ScreenHeights = new List<int> { 360, 720 };
		Player.RegisterAsset("iGlooResources/Resolution/ResolutionConfig", lConfig);
		m_Sheet = new Texture2D(16, 8);
		Color32[] lPixels = new Color32[16 * 8];
		for (int i = 0; i < lPixels.Length; i++)
		{
			// Pixel i sits at x = i % 16 and y = i / 16. For example, i = 26 is (10, 1) with the
			// color (100, 10, 0, 255).
			lPixels[i] = new Color32((byte)(10 * (i % 16)), (byte)(10 * (i / 16)), 0, 255);
		}
		m_Sheet.SetPixels32(lPixels);
		m_Sheet.Apply();
		// A new id for each test keeps the registered "Sheets/" paths from colliding between
		// tests.
		string lId = Guid.NewGuid().ToString("N");
		Player.RegisterAsset("Sheets/" + lId, m_Sheet);
		m_SD = MakeAtlasData(lId + "sd", lId);
		// Both datas use the same sheet and differ only in path, so the atlas hands back a
		// distinct object for each resolution.
		m_HD = MakeAtlasData(lId + "hd", lId);
		m_Atlas = ScriptableObject.CreateInstance<GameAtlas>();
		m_Atlas.m_Resolutions = new List<GameResolution> { GameResolution.SD, GameResolution.HD };
		// Parallel to m_Resolutions: entry 0 is the SD data and entry 1 is the HD data.
		m_Atlas.m_AtlasDatas = new List<RData> { Ref(lId + "sd", typeof(AtlasData)), Ref(lId + "hd", typeof(AtlasData)) };
	}

	public void Dispose()
	{
		Player.Reset();
	}

	private static RData Ref(string aPath, Type aType)
	{
		// The third argument matches the "Sheets/" path under which the constructor and
		// MakeAtlasData register assets. The first two arguments both get the bare path, and the
		// type's full name is recorded.
		return new RData(aPath, aPath, "Sheets/" + aPath, string.Empty, aType.FullName);
	}

	/// <summary>
	/// "plain" 4 x 4 at (0,0); "framed" 6 x 6 at (4,0), borders left 1 bottom 2 right 3; "padded"
	/// 4 x 4 at (10,0) padded left 2 bottom 1 right 1 top 3.
	/// </summary>
	private static AtlasData MakeAtlasData(string aPath, string aSheet)
	{
		AtlasData lData = ScriptableObject.CreateInstance<AtlasData>();
		lData.m_Texture = Ref(aSheet, typeof(Texture2D));
		SpriteData lPlain = new SpriteData { m_Name = "plain" };
		lPlain.SetRect(0, 0, 4, 4);
		SpriteData lFramed = new SpriteData { m_Name = "framed" };
		lFramed.SetRect(4, 0, 6, 6);
		// Top is 0. The order (1, 2, 3, 0) is the same Vector4 the image test expects for the
		// sprite border.
		lFramed.SetBorder(1, 2, 3, 0);
		SpriteData lPadded = new SpriteData { m_Name = "padded" };
		lPadded.SetRect(10, 0, 4, 4);
		// The padded texture becomes 4 + 2 + 1 = 7 wide and 4 + 1 + 3 = 8 high, the sizes the
		// image test asserts.
		lPadded.SetPadding(2, 1, 1, 3);
		lData.m_Sprites = new List<SpriteData> { lPlain, lFramed, lPadded };
		Player.RegisterAsset("Sheets/" + aPath, lData);
		return lData;
	}

	private static void AddCacheManager()
	{
		new GameObject("AtlasMakerCacheManager").AddComponent<AtlasMakerCacheManager>();
	}

	private static void SetField(object aTarget, string aName, object aValue)
	{
		// Walks from the runtime type up through its bases with DeclaredOnly, so a private field
		// declared on a base class is still found. The first match wins, and MissingFieldException
		// is thrown if no type declares the field.
		for (Type lType = aTarget.GetType(); lType != null; lType = lType.BaseType)
		{
			FieldInfo lField = lType.GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (lField != null)
			{
				lField.SetValue(aTarget, aValue);
				return;
			}
		}
		throw new MissingFieldException(aName);
	}

	private static bool Near(Color aExpected, Color aActual)
	{
		// Each channel may differ by up to 0.01, which covers 8-bit rounding. For example, 10/255
		// ≈ 0.0392 against 0.04 differs by less than 0.001.
		return Math.Abs(aExpected.r - aActual.r) < 0.01f && Math.Abs(aExpected.g - aActual.g) < 0.01f && Math.Abs(aExpected.b - aActual.b) < 0.01f && Math.Abs(aExpected.a - aActual.a) < 0.01f;
	}

	[Fact]
	public void Atlas_GivesTheDataOfTheScreensResolution_AndFindsSpritesByName()
	{
		Assert.Equal((int)GameResolution.HD, ResolutionIglooConfig.CurrentResolution);
		Assert.Same(m_HD, m_Atlas.GetAtlasData(ResolutionIglooConfig.CurrentResolution));
		// The main data is the first entry, SD, whatever the screen is.
		Assert.Same(m_SD, m_Atlas.GetMainAtlasData());
		// 6 comes from the framed sprite's SetRect width.
		Assert.Equal(6, m_HD.FindSpriteData("framed").m_UVWidth);
		Assert.Null(m_HD.FindSpriteData("missing"));
		Assert.Equal(2f, ResolutionManager.CurrentResolutionRefRatio);

		// A screen lower than every resolution gets the lowest.
		Player.SetScreen(320, 240, 96f);
		// 240 is below the lowest height, 360, so index 0 (SD) is chosen and the ratio drops to 1.
		Assert.Same(m_SD, m_Atlas.GetAtlasData(ResolutionIglooConfig.CurrentResolution));
		Assert.Equal(1f, ResolutionManager.CurrentResolutionRefRatio);
	}

	[Fact]
	public void Cache_SharesOneTextureAndSprite_AndUnloadsWhenEveryHandleIsReleased()
	{
		AddCacheManager();
		SpriteDataController lFirst = null;
		SpriteDataController lSecond = null;
		Texture2D lFirstTexture = null;
		Texture2D lSecondTexture = null;
		Sprite lFirstSprite = null;
		Sprite lSecondSprite = null;
		// Each controller variable is declared null first because its own callback reads its
		// Texture, and a lambda may only use a variable that is already assigned.
		lFirst = new SpriteDataController(() => lFirstTexture = lFirst.Texture, aSprite => lFirstSprite = aSprite);
		lSecond = new SpriteDataController(() => lSecondTexture = lSecond.Texture, aSprite => lSecondSprite = aSprite);
		lFirst.LoadTexture(m_Atlas);
		lSecond.LoadTexture(m_Atlas);
		// With the cache manager present the load does not finish inside LoadTexture, so frames
		// are stepped until both callbacks have run.
		Assert.True(Player.RunUntil(() => lFirstTexture != null && lSecondTexture != null, 20));
		Assert.Same(m_Sheet, lFirstTexture);
		Assert.Same(m_Sheet, lSecondTexture);
		Assert.Same(m_HD, lFirst.AtlasData);

		SpriteData lPlain = m_HD.FindSpriteData("plain");
		lFirst.LoadSprite(lPlain, lFirstTexture, 100f);
		lSecond.LoadSprite(lPlain, lSecondTexture, 100f);
		Assert.True(Player.RunUntil(() => lFirstSprite != null && lSecondSprite != null, 20));
		// Both controllers asked for the same SpriteData, and the cache hands back one Sprite
		// object.
		Assert.Same(lFirstSprite, lSecondSprite);

		// One user left: the texture is still loaded, a new user gets it at once.
		lFirst.Release();
		bool lLoaded = false;
		SpriteDataController lThird = new SpriteDataController(() => lLoaded = true, (Sprite aSprite) => { });
		lThird.LoadTexture(m_Atlas);
		// True without stepping any frame, because lSecond still holds the texture.
		Assert.True(lLoaded);
		lThird.Release();

		// No user left: the sprite is destroyed and the texture must be loaded again.
		lSecond.Release();
		// Unity's Destroy takes effect at the end of a frame. A destroyed object then compares ==
		// null through Unity's overloaded equality, which is why the test uses == and not
		// Assert.Null.
		Player.Frame();
		Assert.True(lFirstSprite == null);
		lLoaded = false;
		lThird.LoadTexture(m_Atlas);
		// Nothing holds the texture any more, so the callback does not run inside LoadTexture this
		// time.
		Assert.False(lLoaded);
		Assert.True(Player.RunUntil(() => lLoaded, 20));
	}

	[Fact]
	public void ClearCache_DropsTheCachedSprites()
	{
		AddCacheManager();
		Sprite lFirst = null;
		Sprite lSecond = null;
		SpriteDataController lController = new SpriteDataController(() => { }, aSprite => lFirst = aSprite);
		SpriteData lPlain = m_HD.FindSpriteData("plain");
		lController.LoadSprite(lPlain, m_Sheet, 100f);
		Assert.True(Player.RunUntil(() => lFirst != null, 20));

		AtlasMakerCacheManager.Instance.ClearCache();
		new SpriteDataController(() => { }, aSprite => lSecond = aSprite).LoadSprite(lPlain, m_Sheet, 100f);
		Assert.True(Player.RunUntil(() => lSecond != null, 20));
		// ClearCache has destroyed the first sprite, and the new request built a fresh one.
		Assert.True(lFirst == null);
		Assert.NotSame(lFirst, lSecond);
	}

	[Fact]
	public void WithoutTheCacheManager_SpritesAreBuiltAtOnce_WithoutSharing()
	{
		SpriteDataController lController = null;
		Texture2D lTexture = null;
		Sprite lFirst = null;
		SpriteState lState = default(SpriteState);
		lController = new SpriteDataController(() => lTexture = lController.Texture, aSprite => lFirst = aSprite);
		lController.LoadTexture(m_Atlas);
		// Without a manager the texture callback has already run inside LoadTexture.
		Assert.Same(m_Sheet, lTexture);
		SpriteData lPlain = m_HD.FindSpriteData("plain");
		lController.LoadSprite(lPlain, lTexture, 100f);
		Assert.NotNull(lFirst);

		// Only the pressed sprite is given, so the other states stay null. The pressed sprite is a
		// new object, not the one LoadSprite built.
		new SpriteDataController(() => { }, aState => lState = aState).LoadSpriteState(new SpriteStateData { PressedSpriteData = lPlain }, lTexture, 100f);
		Assert.NotNull(lState.pressedSprite);
		Assert.NotSame(lFirst, lState.pressedSprite);
		Assert.Null(lState.highlightedSprite);
	}

	[Fact]
	public void ImageIgloo_ShowsTheNamedSprite_FlipsItsUVs_AndPadsItsOwnTexture()
	{
		AddCacheManager();
		GameImage lImage = new GameObject("image").AddComponent<GameImage>();
		lImage.ChangeAtlasAndSprite(m_Atlas, "framed");
		Assert.True(Player.RunUntil(() => lImage.sprite != null, 20));
		Sprite lSprite = lImage.sprite;
		Assert.Equal(new Rect(4, 0, 6, 6), lSprite.rect);
		Assert.Equal(new Vector4(1, 2, 3, 0), lSprite.border);
		Assert.Equal(200f, lSprite.pixelsPerUnit);
		// 4 / 16 = 0.25: the sprite's left edge at x = 4 on the 16-wide sheet.
		Assert.Equal(0.25f, lImage.canvasRenderer.GetVertices()[0].uv0.x, 3);

		// Mirrored about the sprite's centre (7/16): the left edge gets the right one's u.
		lImage.Flip(true, false);
		Assert.True(Player.RunUntil(() => lImage.sprite != null && !ReferenceEquals(lImage.sprite, lSprite), 20));
		Assert.Equal(new Vector4(3, 2, 1, 0), lImage.sprite.border);
		List<UIVertex> lVertices = lImage.canvasRenderer.GetVertices();
		// The left vertex takes the right edge, (4 + 6) / 16 = 0.625, and vertex 2 takes the left
		// edge, 4 / 16. The left and right borders swap as well.
		Assert.Equal(0.625f, lVertices[0].uv0.x, 3);
		Assert.Equal(0.25f, lVertices[2].uv0.x, 3);

		lImage.ChangeSprite("padded");
		// A padded sprite gets a texture of its own, so the test waits until the sprite's texture
		// is no longer the sheet.
		Assert.True(Player.RunUntil(() => lImage.sprite != null && lImage.sprite.texture != m_Sheet, 20));
		Texture2D lPadded = lImage.sprite.texture;
		Assert.Equal(7, lPadded.width);
		Assert.Equal(8, lPadded.height);
		Assert.Equal(new Rect(0, 0, 7, 8), lImage.sprite.rect);
		// (0, 0) lies in the left padding and is transparent.
		Assert.Equal(0f, lPadded.GetPixel(0, 0).a);
		// Rows count from the bottom: 1 row of bottom padding under the content, 3 of top over it.
		Assert.True(Near(m_Sheet.GetPixel(10, 0), lPadded.GetPixel(2, 1)));
		// Content fills rows 1 to 4, so row 5 is the first of the 3 top padding rows.
		Assert.Equal(0f, lPadded.GetPixel(2, 5).a);

		// Destroying the image releases its sprite, the last use of it.
		Sprite lShown = lImage.sprite;
		UnityEngine.Object.Destroy(lImage.gameObject);
		Player.Run(2);
		Assert.True(lShown == null);
	}

	[Fact]
	public void ImageIgloo_ClearedThenDestroyed_LeavesTheSharedSpriteToTheOtherImage()
	{
		AddCacheManager();
		GameImage lCleared = new GameObject("cleared").AddComponent<GameImage>();
		GameImage lKept = new GameObject("kept").AddComponent<GameImage>();
		lCleared.ChangeAtlasAndSprite(m_Atlas, "plain");
		lKept.ChangeAtlasAndSprite(m_Atlas, "plain");
		Assert.True(Player.RunUntil(() => lCleared.sprite != null && lKept.sprite != null, 20));
		Sprite lShared = lKept.sprite;
		Assert.Same(lShared, lCleared.sprite);

		// An unknown name clears the sprite at once, without stepping frames.
		lCleared.SpriteName = "missing";
		Assert.Null(lCleared.sprite);
		UnityEngine.Object.Destroy(lCleared.gameObject);
		Player.Run(2);
		// lKept still uses the shared sprite, so releasing lCleared does not destroy it.
		Assert.True(lShared != null);
	}

	[Theory]
	[InlineData(typeof(GameButton))]
	[InlineData(typeof(GameToggle))]
	[InlineData(typeof(GameSlider))]
	[InlineData(typeof(GameScrollbar))]
	public void SelectableIgloo_BuildsItsStateSprites_AndReportsEachState(Type aType)
	{
		AddCacheManager();
		GameObject lObject = new GameObject(aType.Name);
		lObject.AddComponent<Image>();
		ISpriteSelectableOverride lSelectable = (ISpriteSelectableOverride)lObject.AddComponent(aType);
		List<int> lStates = new List<int>();
		lSelectable.StateUpdated += (aState, aInstant) => lStates.Add(aState);
		lSelectable.HighlightSpriteName = "plain";
		lSelectable.PressedSpriteName = "framed";
		lSelectable.DisabledSpriteName = "padded";
		lSelectable.SetAtlas(m_Atlas);
		// Waits for the disabled sprite, then checks the other two state sprites directly.
		Assert.True(Player.RunUntil(() => lSelectable.spriteState.disabledSprite != null, 20));
		Assert.Equal(new Rect(0, 0, 4, 4), lSelectable.spriteState.highlightedSprite.rect);
		Assert.Equal(new Rect(4, 0, 6, 6), lSelectable.spriteState.pressedSprite.rect);

		lStates.Clear();
		Player.PointerEnter(lObject);
		Player.PointerDown(lObject);
		Player.PointerUp(lObject);
		Player.PointerExit(lObject);
		((Selectable)lSelectable).interactable = false;
		// Six reports for five events. The last value, 3, follows interactable being set false and
		// is also what CurrentSelectionState keeps.
		Assert.Equal(new[] { 1, 2, 1, 1, 0, 3 }, lStates.ToArray());
		Assert.Equal(3, lSelectable.CurrentSelectionState);
	}

	[Fact]
	public void ButtonIgloo_ColorAndSwap_TintsAndSwapsTogether()
	{
		AddCacheManager();
		GameObject lObject = new GameObject("button");
		Image lImage = lObject.AddComponent<Image>();
		GameButton lButton = lObject.AddComponent<GameButton>();
		// Set through reflection by field name, searching the class and its bases.
		SetField(lButton, "m_TransitionOverride", UGUITransitionState.SpriteSwapAndColor);
		lButton.PressedSpriteName = "framed";
		lButton.SetAtlas(m_Atlas);
		Assert.True(Player.RunUntil(() => lButton.spriteState.pressedSprite != null, 20));

		Player.PointerDown(lObject);
		Player.Run(10);
		Assert.Same(lButton.spriteState.pressedSprite, lImage.overrideSprite);
		// One press both swaps the image's override sprite and tints the image to the pressed
		// color.
		Assert.True(Near(lButton.colors.pressedColor, lImage.canvasRenderer.GetColor()));
	}

	[Fact]
	public void LinkImageAndTextColorLink_FollowTheLinkedButton()
	{
		AddCacheManager();
		GameObject lButtonObject = new GameObject("button");
		lButtonObject.AddComponent<Image>();
		GameButton lButton = lButtonObject.AddComponent<GameButton>();
		ColorBlock lColors = lButton.colors;
		lColors.pressedColor = new Color(1f, 0f, 0f, 1f);
		lButton.colors = lColors;

		GameObject lIcon = new GameObject("icon");
		lIcon.transform.SetParent(lButtonObject.transform, false);
		GameLinkImage lLinkImage = lIcon.AddComponent<GameLinkImage>();

		GameObject lLabel = new GameObject("label");
		// The label stays inactive until m_Link and m_UseLinkColors are set, so the component is
		// first enabled with its link already in place.
		lLabel.SetActive(false);
		Text lText = lLabel.AddComponent<Text>();
		TextColorLink lTextLink = lLabel.AddComponent<TextColorLink>();
		lTextLink.m_Link = lButtonObject;
		lTextLink.m_UseLinkColors = true;
		lLabel.SetActive(true);

		Player.PointerDown(lButtonObject);
		Player.Run(10);
		// The link image shows the default block's pressed color even though the button's pressed
		// color is red. The text, which uses link colors, shows the button's red.
		Assert.True(Near(ColorBlock.defaultColorBlock.pressedColor, lLinkImage.canvasRenderer.GetColor()));
		Assert.True(Near(new Color(1f, 0f, 0f, 1f), lText.canvasRenderer.GetColor()));

		Player.PointerUp(lButtonObject);
		Player.Run(10);
		Assert.True(Near(ColorBlock.defaultColorBlock.normalColor, lLinkImage.canvasRenderer.GetColor()));
		Assert.True(Near(lButton.colors.normalColor, lText.canvasRenderer.GetColor()));
	}

	[Fact]
	public void LinkImageAndTextColorLink_Destroyed_NoLongerFollowTheButton()
	{
		GameObject lButtonObject = new GameObject("button");
		lButtonObject.AddComponent<Image>();
		lButtonObject.AddComponent<GameButton>();
		GameObject lIcon = new GameObject("icon");
		lIcon.transform.SetParent(lButtonObject.transform, false);
		GameLinkImage lLinkImage = lIcon.AddComponent<GameLinkImage>();
		CanvasRenderer lIconRenderer = lLinkImage.canvasRenderer;
		GameObject lLabel = new GameObject("label");
		lLabel.SetActive(false);
		Text lText = lLabel.AddComponent<Text>();
		TextColorLink lTextLink = lLabel.AddComponent<TextColorLink>();
		lTextLink.m_Link = lButtonObject;
		lLabel.SetActive(true);

		UnityEngine.Object.Destroy(lLinkImage);
		UnityEngine.Object.Destroy(lTextLink);
		Player.Run(2);
		Player.PointerDown(lButtonObject);
		Player.Run(10);
		// Once the link components are destroyed, both renderers stay white when the button is
		// pressed.
		Assert.True(Near(Color.white, lIconRenderer.GetColor()));
		Assert.True(Near(Color.white, lText.canvasRenderer.GetColor()));
	}

	[Fact]
	public void SpriteRendererIgloo_PutsTheSpriteOnTheRenderer_WithTheAlignmentsPivot()
	{
		AddCacheManager();
		GameSpriteRenderer lRenderer = new GameObject("renderer").AddComponent<GameSpriteRenderer>();
		SpriteRenderer lSpriteRenderer = lRenderer.GetComponent<SpriteRenderer>();
		// The renderer already has a sprite before any atlas is set.
		Assert.NotNull(lSpriteRenderer.sprite);
		lRenderer.m_Alignment = SpriteAlignment.TopLeft;
		lRenderer.ChangeAtlas(m_Atlas);
		lRenderer.ChangeSprite("plain");
		Assert.True(Player.RunUntil(() => lSpriteRenderer.sprite != null && lSpriteRenderer.sprite.texture == m_Sheet, 20));
		Assert.Equal(new Rect(0, 0, 4, 4), lSpriteRenderer.sprite.rect);
		// A TopLeft pivot in pixels for the 4 x 4 sprite: x at the left edge, 0, and y at the top
		// edge, 4.
		Assert.Equal(new Vector2(0f, 4f), lSpriteRenderer.sprite.pivot);
		Assert.Equal(200f, lSpriteRenderer.sprite.pixelsPerUnit);
	}

	[Fact]
	public void SpriteRendererAndImageIgloo_EnabledWithoutAtlas_ShowTheirSerializedSpriteOnceTheAtlasIsSet()
	{
		AddCacheManager();
		GameObject lObject = new GameObject("renderer");
		lObject.SetActive(false);
		GameSpriteRenderer lRenderer = lObject.AddComponent<GameSpriteRenderer>();
		lRenderer.m_SpriteName = "plain";
		GameImage lImage = new GameObject("image").AddComponent<GameImage>();
		lImage.enabled = false;
		lImage.m_SpriteName = "plain";
		// Both components become enabled only after their sprite names are set, and each gets its
		// atlas later.
		lObject.SetActive(true);
		lImage.enabled = true;
		lRenderer.ChangeAtlas(m_Atlas);
		lImage.ChangeAtlas(m_Atlas);
		SpriteRenderer lSpriteRenderer = lRenderer.GetComponent<SpriteRenderer>();
		Assert.True(Player.RunUntil(() => lSpriteRenderer.sprite.texture == m_Sheet && lImage.sprite != null, 20));
		Assert.Equal(new Rect(0, 0, 4, 4), lImage.sprite.rect);
	}

	[Fact]
	public void SpriteData_CopyFrom_CopiesTheRotation()
	{
		SpriteData lSource = new SpriteData { m_Name = "rotated", m_Rotation = new Vector3(0f, 0f, 90f) };
		SpriteData lCopy = new SpriteData();
		lCopy.CopyFrom(lSource);
		// Only the name and rotation differ from the defaults, so equality here shows that the
		// rotation was copied.
		Assert.True(lCopy.IsEqual(lSource));
	}
}
