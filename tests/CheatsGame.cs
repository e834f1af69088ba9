/*
 * Declares a game's cheat manager whose attributed static methods and properties write into the
 * public static fields below, where tests read them back. The Assemblies override gives the base
 * class only this type's assembly to scan, and ResetCheats puts every field and GodMode back to
 * its default so each test starts the same.
 */
using System.Collections.Generic;
using System.Reflection;
using BelmeZa;
using UnityEngine;

/// <summary>
/// The cheat manager a game writes: it names the assembly to scan and holds a few static cheats.
/// </summary>
public class CheatsGame : AbstractCheatManager
{
	public static int s_Gold;
	public static float s_Speed;
	public static string s_Name;
	public static int s_Heals;
	public static bool s_SecretAllowed;
	public static short s_Gems;

	protected override List<Assembly> Assemblies
	{
		// A new one-item list is built on each read.
		get { return new List<Assembly> { typeof(CheatsGame).Assembly }; }
	}

	[Cheat("Player", "Add gold")]
	static void AddGold(int aAmount)
	{
		s_Gold += aAmount;
	}

	[CheatSlider("Player", "Speed", 0f, 10f, 2f)]
	static void SetSpeed(float aSpeed)
	{
		s_Speed = aSpeed;
	}

	[Cheat("Player", "God mode")]
	public static bool GodMode { get; set; }

	[Cheat("World", "Rename")]
	static void Rename(string aName, bool aUpper)
	{
		s_Name = aUpper ? aName.ToUpper() : aName;
	}

	[CheatKeyCode("World", "Heal", KeyCode.H)]
	static void Heal()
	{
		s_Heals++;
	}

	[Cheat("World", "Secret")]
	static void Secret()
	{
	}

	/// <summary>
	/// Shares the "World"/"Secret" pair with the method above; with the trailing true it is the
	/// check that keeps Secret hidden until s_SecretAllowed is set.
	/// </summary>
	[Cheat("World", "Secret", true)]
	static bool SecretAllowed()
	{
		return s_SecretAllowed;
	}

	[Cheat("World", "Level")]
	static int Level
	{
		get { return 1; }
	}

	[Cheat("World", "Rename", true)]
	static bool RenameAllowed(int aLevel)
	{
		return false;
	}

	[Cheat("World", "Precise")]
	static void Precise(double aValue)
	{
	}

	[Cheat("World", "Give gems")]
	static void GiveGems(short aCount)
	{
		s_Gems += aCount;
	}

	public static void ResetCheats()
	{
		s_Gold = 0;
		s_Speed = 0f;
		s_Name = null;
		s_Heals = 0;
		s_SecretAllowed = false;
		s_Gems = 0;
		GodMode = false;
	}
}
