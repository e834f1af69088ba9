using System;
using System.Collections.Generic;
using System.Linq;
using BelmeZa;
using BelmeZa.Extension.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The cheat console, run by a game's manager (CheatsGame) in the engine stand-in.</summary>
public class CheatsTests : IDisposable
{
	/// <summary>
	/// Filled by OnLog, one entry per engine message prefixed with its LogType, e.g. "Warning:
	/// ...".
	/// </summary>
	readonly List<string> m_Logs = new List<string>();

	public CheatsTests()
	{
		Player.Reset();
		CheatsGame.ResetCheats();
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Player.Reset();
	}

	void OnLog(string aCondition, string aStackTrace, LogType aType)
	{
		m_Logs.Add(aType + ": " + aCondition);
	}

	#region Helpers
	/// <summary>The game's manager with a screen prefab holding the given panel.</summary>
	static CheatsGame CreateManager<T>() where T : Component
	{
		GameObject lScreen = Player.CreatePrefab("CheatScreen");
		lScreen.AddComponent<T>();
		// The manager sits on its own object and gets the prefab through m_Screen; opening the
		// console is left to the caller.
		CheatsGame lManager = new GameObject("Cheats").AddComponent<CheatsGame>();
		lManager.m_Screen = lScreen;
		return lManager;
	}

	/// <summary>Opens the uGUI console; its controller takes the event system's selection.</summary>
	static DisplayUGui OpenUGui()
	{
		CreateManager<CheatControllerInput>().ShowCheats();
		// The EventSystem is only created after ShowCheats, and one frame runs before the
		// DisplayUGui is looked up.
		new GameObject("EventSystem").AddComponent<EventSystem>();
		Player.Frame();
		return Object.FindObjectOfType<DisplayUGui>();
	}

	static IList<Player.GuiControl> Shown
	{
		get { return Player.GuiControls; }
	}

	/// <summary>Index of the first aKind control with aText after the control showing aAfter.</summary>
	static int IndexAfter(string aAfter, string aKind, string aText = null)
	{
		// If aAfter is not shown, FindIndex gives -1 and the scan starts at 0, so the whole list
		// is searched; IndexAfter("Add gold", "TextField") gives the first text field after the
		// "Add gold" label.
		int lStart = Shown.ToList().FindIndex(x => x.Text == aAfter);
		for (int i = lStart + 1; i < Shown.Count; i++)
		{
			if (Shown[i].Kind == aKind && (aText == null || Shown[i].Text == aText))
				return i;
		}
		return -1;
	}

	/// <summary>Sends moves, then a Submit, to the selected object.</summary>
	static void Press(params MoveDirection[] aMoves)
	{
		foreach (MoveDirection lMove in aMoves)
			Player.Move(lMove);
		Player.Submit();
	}

	static string TextOf(Component aRoot, string aName)
	{
		// Finds the named child anywhere under aRoot, then the first Text on it or its children.
		return aRoot.transform.FindChildByNameExt(aName).GetComponentInChildren<Text>().text;
	}

	const MoveDirection U = MoveDirection.Up, D = MoveDirection.Down, L = MoveDirection.Left, R = MoveDirection.Right;
	#endregion

	[Fact]
	public void SearchFindsStaticCheatsHidesInvalidatedOnesAndWarnsOnUnsupportedTypes()
	{
		CheatsGame lManager = CreateManager<DisplayOnGui>();
		lManager.ShowCheats();
		Player.Frame();

		string[] lLabels = Shown.Where(x => x.Kind == "Label").Select(x => x.Text).ToArray();
		// Intersect keeps only known cheat titles and OrderBy sorts them, so on-screen order is
		// not checked. Secret (its check is false), Precise (double parameter) and Level
		// (property) must be absent.
		Assert.Equal(new[] { "Add gold", "God mode", "Heal", "Rename", "Speed" }, lLabels.Intersect(new[] { "Add gold", "Speed", "God mode", "Rename", "Heal", "Secret", "Precise", "Level" }).OrderBy(x => x));
		Assert.Contains(m_Logs, x => x.StartsWith("Warning") && x.Contains("Precise has invalid parameter"));
		Assert.Contains(m_Logs, x => x.StartsWith("Warning") && x.Contains("Property [ Level ] invalid"));
		Assert.Contains(m_Logs, x => x.StartsWith("Warning") && x.Contains("Method validation [ RenameAllowed ]"));

		lManager.HideCheats();
		Player.Frame();
		// Showing again after setting the flag runs the Secret check anew, which now lets the row
		// appear.
		CheatsGame.s_SecretAllowed = true;
		lManager.ShowCheats();
		Player.Frame();
		Assert.Contains(Shown, x => x.Kind == "Label" && x.Text == "Secret");
	}

	[Fact]
	public void OnGuiPanelShowsCategoriesAndControlsAndOkInvokesWithTheValuesEntered()
	{
		// Set before opening so the God mode toggle starts checked.
		CheatsGame.GodMode = true;
		CheatsGame lManager = CreateManager<DisplayOnGui>();
		lManager.ShowCheats();
		Player.Frame();

		// The World header must come after the Speed row, so all Player rows precede the next
		// category.
		Assert.True(IndexAfter("Player", "Label", "World") > IndexAfter("Player", "Label", "Speed"));
		// The int field starts at "0", the slider at the default 2 from its attribute, and
		// Rename's string field is followed by a toggle for its bool.
		Assert.Equal("0", Shown[IndexAfter("Add gold", "TextField")].Value);
		Assert.Equal(2f, Shown[IndexAfter("Speed", "HorizontalSlider")].Value);
		Assert.Equal(true, Shown[IndexAfter("God mode", "Toggle")].Value);
		Assert.Equal("Toggle", Shown[IndexAfter("Rename", "TextField") + 1].Kind);
		// Heal's box shows its key with the two modifiers it needs.
		Assert.Equal("LeftShift + A + H", Shown[IndexAfter("Heal", "Box")].Text);

		Player.SetValue("Add gold", "7");
		Player.SetValue("Speed", 4.5f);
		Player.SetValue("God mode", false);
		Player.SetValue("Rename", "bob");
		Player.SetValue("Give gems", "12");
		// Rename's bool toggle has no title of its own, so it is set by index; one frame runs
		// between entering values and clicking each OK.
		Player.SetValue(IndexAfter("Rename", "Toggle"), true);
		Player.Frame();
		foreach (string lTitle in new[] { "Add gold", "Speed", "God mode", "Rename", "Give gems" })
			Player.Click(IndexAfter(lTitle, "Button", "OK"));
		Player.Frame();
		Assert.Equal(7, CheatsGame.s_Gold);
		Assert.Equal(4.5f, CheatsGame.s_Speed);
		Assert.False(CheatsGame.GodMode);
		// aUpper true turns "bob" into "BOB"; Give gems' short parameter received 12.
		Assert.Equal("BOB", CheatsGame.s_Name);
		Assert.Equal(12, CheatsGame.s_Gems);

		Player.Click("Close");
		// Two frames run after Close before checking that nothing is drawn and the panel object is
		// gone.
		Player.Run(2);
		Assert.Empty(Shown);
		Assert.Null(Object.FindObjectOfType<DisplayOnGui>());

		// ToggleCheat opens the closed console and a second call closes it again.
		lManager.ToggleCheat();
		Player.Frame();
		Assert.NotEmpty(Shown);
		lManager.ToggleCheat();
		Player.Frame();
		Assert.Empty(Shown);
		Assert.Null(Object.FindObjectOfType<DisplayOnGui>());
	}

	[Fact]
	public void ShortcutRunsItsCheatOncePerPressWhileBothModifiersAreHeld()
	{
		// LeftShift and H alone, held for two frames, run nothing: Heal also needs A.
		CreateManager<DisplayOnGui>().m_ShortCutOnStart = true;
		Player.PressKey(KeyCode.LeftShift);
		Player.PressKey(KeyCode.H);
		Player.Run(2);
		Assert.Equal(0, CheatsGame.s_Heals);

		Player.ReleaseKey(KeyCode.H);
		Player.PressKey(KeyCode.A);
		Player.Frame();
		// With both modifiers down, H counts once though it stays held for three frames.
		Player.PressKey(KeyCode.H);
		Player.Run(3);
		Assert.Equal(1, CheatsGame.s_Heals);

		// Releasing H and pressing again is a new press, so the count reaches 2.
		Player.ReleaseKey(KeyCode.H);
		Player.Frame();
		Player.PressKey(KeyCode.H);
		Player.Frame();
		Assert.Equal(2, CheatsGame.s_Heals);
	}

	[Fact]
	public void KeyboardsGiveTheTypedStringOnEnterAndNullOnCancel()
	{
		OpenUGui();
		// The numeric keyboard is static and shared; the AllowFloatingPoint value set here carries
		// into the next request.
		CheatKeyboard lNum = CheatControllerInput.s_NumKeyboard;
		List<string> lResults = new List<string>();

		// Starts on "5". Without floats the point ([3][0]) is skipped: left of "0" is Enter, giving
		// "4". With floats: point and "0" give "4.0", which the validator refuses; after Backspace
		// Enter gives "4.".
		lNum.AllowFloatingPoint = false;
		lNum.RequestInput(lResults.Add, null, "4");
		Press(D, D, L);
		lNum.AllowFloatingPoint = true;
		lNum.RequestInput(lResults.Add, x => x.Length < 3, "4");
		Press(D, D, L);
		Press(R);
		Press(R, R);
		Assert.Equal(new[] { "4" }, lResults);
		Press(U, U, U);
		Press(D, D, D);
		Assert.Equal(new[] { "4", "4." }, lResults);

		// Cancel answers the callback with null and hides the keyboard.
		lNum.RequestInput(lResults.Add);
		Player.Cancel();
		Assert.Null(lResults.Last());
		Assert.False(lNum.gameObject.activeSelf);

		// Starts on "q"; Shift is [3][0], Enter the last key of row 2.
		CheatControllerInput.s_WordKeyboard.RequestInput(lResults.Add);
		Press();
		Press(D, D);
		Press(U);
		Press(L);
		Assert.Equal("qA", lResults.Last());
	}

	[Fact]
	public void ControllerMovesAcrossTheConsoleEditsARowWithAKeyboardAndRunsIt()
	{
		DisplayUGui lDisplay = OpenUGui();
		Transform lWindow = lDisplay.transform.FindChildByNameExt("Window");
		Assert.Equal("Player", TextOf(lDisplay, "Section"));

		// Submit on the section header switches it to World; R then Submit brings Player back.
		Press();
		Assert.Equal("World", TextOf(lDisplay, "Section"));
		Press(R);
		Assert.Equal("Player", TextOf(lDisplay, "Section"));

		// Add gold: its number cell opens the keyboard ("0", on "5"), Enter, then OK runs it.
		Press(D);
		Assert.Same(CheatControllerInput.s_NumKeyboard.gameObject, EventSystem.current.currentSelectedGameObject);
		Press();
		Press(D, D, R, R);
		Assert.Equal("5", TextOf(lDisplay.GetCheatLineDisplay(0), "Cell0"));
		Press(R);
		Assert.Equal(5, CheatsGame.s_Gold);

		// Right past the last cell goes to the resize handle; pushed down, the window grows.
		float lHeight = lDisplay.transform.FindChildByNameExt("Resize").localPosition.y;
		Press(R);
		Player.Move(D);
		Assert.True(lDisplay.transform.FindChildByNameExt("Resize").localPosition.y < lHeight);

		// Cancel leaves resizing; up to Close, right to the window handle, whose moves move it.
		Player.Cancel();
		Press(U, R);
		Player.Move(R);
		// One move right puts the window at 0.05 of the screen width.
		Assert.Equal(Screen.width * 0.05f, lWindow.localPosition.x, 3);

		// Cancel leaves moving, then closes the console.
		Player.Cancel();
		Player.Frame();
		// The first Cancel only leaves moving; the console closes on the second.
		Assert.NotNull(Object.FindObjectOfType<DisplayUGui>());
		Player.Cancel();
		Player.Frame();
		Assert.Null(Object.FindObjectOfType<DisplayUGui>());
	}
}
