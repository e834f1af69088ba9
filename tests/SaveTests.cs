/*
 * Checks the save system end to end: ProfileManager with its quick and advanced save methods, file
 * naming, encryption, the backup copy and the PlayerPrefs back end. The constructor points
 * UNITY_PERSISTENT_DATA_PATH at a new temp folder and resets the Player scene. Dispose resets the
 * scene again, clears the variable and deletes the folder, so no test sees another's files. Each
 * test wakes a ProfileManager and registers Slot callbacks, unregistering them in finally so later
 * tests start with no registrations. Slot records the version and resets its callbacks received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelmeZa;
using OptimizedSerialization;
using UnityEngine;
using Xunit;

/// <summary>
/// Save files and profiles: each test runs in a fresh scene on its own temp persistentDataPath,
/// with a ProfileManager woken as the start scene wakes it.
/// </summary>
public class SaveTests : IDisposable
{
	/// <summary>
	/// The GUID gives each test instance its own folder, so runs don't share save files.
	/// </summary>
	private readonly string m_Root;

	public SaveTests()
	{
		m_Root = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_Root);
		// Set before the scene is reset, and cleared again in Dispose.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_Root);
		Player.Reset();
	}

	public void Dispose()
	{
		Player.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		// Deletes recursively, so profile folders under User and subfolders such as Scene go too.
		Directory.Delete(m_Root, true);
	}

	/// <summary>
	/// A manager's data and what its save callbacks saw.
	/// </summary>
	private sealed class Slot
	{
		public string m_Text;
		public List<string> m_List;
		/// <summary>
		/// Stays -1 until a load passes in the saved version, which lets a test tell whether the
		/// load callback ran.
		/// </summary>
		public int m_Version = -1;
		/// <summary>
		/// Counts reset callbacks. Reset also overwrites m_Text but leaves m_List as it is.
		/// </summary>
		public int m_Resets;

		public void Load(BinaryReader aReader, int aVersion)
		{
			m_Version = aVersion;
			// Reads in the same order that Save writes, string then list. Changing the order on
			// one side only would break every saved block.
			OptzSerializer<string>.Read(aReader, ref m_Text);
			OptzSerializer<List<string>, string>.Read(aReader, ref m_List);
		}

		public void Save(BinaryWriter aWriter)
		{
			OptzSerializer<string>.Write(aWriter, m_Text);
			OptzSerializer<List<string>, string>.Write(aWriter, m_List);
		}

		public void Reset()
		{
			m_Resets++;
			m_Text = "reset";
		}
	}

	private static ProfileManager NewProfileManager()
	{
		return new GameObject("ProfileManager").AddComponent<ProfileManager>();
	}

	/// <summary>
	/// Runs EncryptData.Decrypt over a file's bytes and returns the plain bytes, for comparison
	/// with PlainSave.
	/// </summary>
	private static byte[] Decrypt(byte[] aFile)
	{
		using (MemoryStream lPlain = new MemoryStream())
		{
			EncryptData.Decrypt(new MemoryStream(aFile), lPlain);
			return lPlain.ToArray();
		}
	}

	[Fact]
	public void ProfileManager_keeps_profiles_in_the_global_file()
	{
		ProfileManager lManager = NewProfileManager();
		Assert.Same(lManager, ProfileManager.Instance);
		Assert.False(lManager.FirstLoadComplete);
		Assert.Equal("Guest", lManager.CurrentUser);
		Assert.Empty(lManager.GetProfiles);

		lManager.SelectProfile("Alice");
		Assert.Equal("Alice", lManager.CurrentUser);
		Assert.Equal(new[] { "Alice" }, lManager.GetProfiles);
		// Selecting a profile writes the advanced method's global file, with the _Ad suffix, at
		// the root.
		Assert.True(File.Exists(Path.Combine(m_Root, "BaseGlobalFile_Ad.svg")));

		// A user file makes the profile's folder; destroying the profile removes it.
		Slot lSlot = new Slot();
		// The sixth argument marks this as a user file, so its save goes under User/Alice.
		ProfileManager.InstanceQuick.Register("Profile", lSlot.Load, lSlot.Save, lSlot.Reset, 0, true);
		Assert.Equal(ESaveResult.Success, ProfileManager.InstanceQuick.SaveDataToFile("Profile", true));
		ProfileManager.InstanceQuick.Unregister("Profile", true);
		string lFolder = Path.Combine(m_Root, "User", "Alice");
		Assert.True(Directory.Exists(lFolder));
		Assert.True(lManager.DestroyProfile("Alice"));
		Assert.False(Directory.Exists(lFolder));
		// Destroying the selected profile leaves the current user empty rather than Guest. A
		// second destroy of the same name returns false.
		Assert.Equal("", lManager.CurrentUser);
		Assert.Empty(lManager.GetProfiles);
		Assert.False(lManager.DestroyProfile("Alice"));

		lManager.FirstLoadComplete = true;
		lManager.SelectProfile("Bob");
		// The manager is destroyed so that a new one has to restore FirstLoadComplete and the user
		// "Bob" from the global file written on select.
		UnityEngine.Object.DestroyImmediate(lManager.gameObject);

		ProfileManager lAgain = NewProfileManager();
		Assert.Same(lAgain, ProfileManager.Instance);
		Assert.True(lAgain.FirstLoadComplete);
		Assert.Equal("Bob", lAgain.CurrentUser);
		Assert.Equal(new[] { "Bob" }, lAgain.GetProfiles);

		// Once reset, the list holds only the profile folders found on disk.
		lAgain.ResetProfiles();
		// Bob drops out of the list because he never got a folder, while Carol's folder, created
		// after the reset, is listed.
		Directory.CreateDirectory(Path.Combine(m_Root, "User", "Carol"));
		Assert.Equal(new[] { "Carol" }, lAgain.GetProfiles);
	}

	[Fact]
	public void SaveMethodQuick_saves_loads_resets_and_deletes_its_files()
	{
		NewProfileManager();
		SaveMethodQuick lQuick = ProfileManager.InstanceQuick;
		Slot lGlobal = new Slot { m_Text = "hello", m_List = new List<string> { "a", "b" } };
		Slot lUser = new Slot { m_Text = null, m_List = null };
		// Registered with version 3, which the file stores and hands back to Load.
		lQuick.Register("Options", lGlobal.Load, lGlobal.Save, lGlobal.Reset, 3);
		lQuick.Register("Progress", lUser.Load, lUser.Save, lUser.Reset, 1, true);
		try
		{
			Assert.Equal(EFileExistsResult.FileNotFound, lQuick.FileExists("Options", false));
			Assert.Equal(ESaveResult.Success, lQuick.SaveDataToFile("Options"));
			// Quick global files take the _Qu suffix and sit at the root.
			Assert.True(File.Exists(Path.Combine(m_Root, "Options_Qu.svg")));
			Assert.Equal(EFileExistsResult.FileExists, lQuick.FileExists("Options", false));

			lGlobal.m_Text = "changed";
			lGlobal.m_List = null;
			Assert.Equal(ELoadResult.Success, lQuick.LoadDataFromFile("Options"));
			Assert.Equal(3, lGlobal.m_Version);
			Assert.Equal("hello", lGlobal.m_Text);
			Assert.Equal(new[] { "a", "b" }, lGlobal.m_List);

			// Under the current user's folder; nulls come back as nulls.
			Assert.Equal(ESaveResult.Success, lQuick.SaveDataToFile("Progress", true));
			// No profile has been selected in this test, so the current user is Guest.
			Assert.True(File.Exists(Path.Combine(m_Root, "User", "Guest", "Progress_Qu.svg")));
			lUser.m_Text = "x";
			lUser.m_List = new List<string>();
			Assert.Equal(ELoadResult.Success, lQuick.LoadDataFromFile("Progress", true));
			Assert.Equal(1, lUser.m_Version);
			Assert.Null(lUser.m_Text);
			Assert.Null(lUser.m_List);

			// Only the reset callback runs; the file stays on disk, as the successful delete below
			// shows.
			lQuick.ResetDataFile("Options", false);
			Assert.Equal(1, lGlobal.m_Resets);

			Assert.Equal(EDeleteResult.Success, lQuick.DeleteFile("Options", false));
			Assert.False(File.Exists(Path.Combine(m_Root, "Options_Qu.svg")));
			Assert.Equal(EFileExistsResult.FileNotFound, lQuick.FileExists("Options", false));
		}
		finally
		{
			lQuick.Unregister("Options");
			lQuick.Unregister("Progress", true);
		}

		// Unregistered: its callbacks are no longer run.
		lUser.m_Text = "kept";
		// The file still exists and the load reports Success, yet m_Text keeps "kept".
		Assert.Equal(ELoadResult.Success, lQuick.LoadDataFromFile("Progress", true));
		Assert.Equal("kept", lUser.m_Text);
	}

	[Fact]
	public void Save_methods_report_missing_registrations_files_users_and_damage()
	{
		ProfileManager lManager = NewProfileManager();
		SaveMethodQuick lQuick = ProfileManager.InstanceQuick;
		// Each operation on a name that nobody registered reports NoRegistrationForFile.
		Assert.Equal(ELoadResult.NoRegistrationForFile, lQuick.LoadDataFromFile("Nothing"));
		Assert.Equal(ESaveResult.NoRegistrationForFile, lQuick.SaveDataToFile("Nothing"));
		Assert.Equal(EFileExistsResult.NoRegistrationForFile, lQuick.FileExists("Nothing", false));
		Assert.Equal(EDeleteResult.NoRegistrationForFile, lQuick.DeleteFile("Nothing", false));

		Slot lSlot = new Slot();
		lQuick.Register("Broken", lSlot.Load, lSlot.Save, lSlot.Reset, 0);
		lQuick.Register("Mine", lSlot.Load, lSlot.Save, lSlot.Reset, 0, true);
		try
		{
			// No file: the load resets the manager.
			Assert.Equal(ELoadResult.FileNotFound, lQuick.LoadDataFromFile("Broken"));
			Assert.Equal(1, lSlot.m_Resets);
			Assert.Equal(EDeleteResult.FileNotFound, lQuick.DeleteFile("Broken", false));

			// A damaged file; a partial save can't merge its block into one either.
			File.WriteAllBytes(Path.Combine(m_Root, "Broken_Qu.svg"), new byte[48]);
			// A 48-byte file of zeros is not a readable save, so the load reports ReadFileError.
			Assert.Equal(ELoadResult.ReadFileError, lQuick.LoadDataFromFile("Broken"));
			File.WriteAllBytes(Path.Combine(m_Root, "BaseGlobalFile_Ad.svg"), new byte[48]);
			Assert.Equal(ESaveResult.ReadFileError, ProfileManager.InstanceAdvanced.SavePartialFile("/", "BaseGlobalFile", "ProfileManager", false));

			// A user file while no user is selected.
			lManager.SelectProfile("Ann");
			// Selecting and then destroying Ann leaves no current user, and each user-file call
			// then reports CurrentUserNotSelected.
			lManager.DestroyProfile("Ann");
			Assert.Equal(ESaveResult.CurrentUserNotSelected, lQuick.SaveDataToFile("Mine", true));
			Assert.Equal(ELoadResult.CurrentUserNotSelected, lQuick.LoadDataFromFile("Mine", true));
			Assert.Equal(EFileExistsResult.CurrentUserNotSelected, lQuick.FileExists("Mine", true));

			// With no read/write back end set, both save and load report ReadWriteInstanceNull.
			lManager.SetReadWriteMethods(null);
			Assert.Equal(ESaveResult.ReadWriteInstanceNull, lQuick.SaveDataToFile("Broken"));
			Assert.Equal(ELoadResult.ReadWriteInstanceNull, lQuick.LoadDataFromFile("Broken"));
		}
		finally
		{
			lQuick.Unregister("Broken");
			lQuick.Unregister("Mine", true);
		}
	}

	[Fact]
	public void SaveMethodAdvanced_gives_each_manager_its_own_block_of_a_shared_file()
	{
		NewProfileManager();
		SaveMethodAdvanced lAdvanced = ProfileManager.InstanceAdvanced;
		Slot lA = new Slot { m_Text = "a1" };
		Slot lB = new Slot { m_Text = "b1" };
		// Takes the folder, file name, manager id, callbacks and version. Managers A and B share
		// Scene/Hero.
		SaveMethodGlobal.RegistrationInfo lRegA = new SaveMethodGlobal.RegistrationInfo("Scene/", "Hero", "A", lA.Load, lA.Save, lA.Reset, 1, false, false);
		lAdvanced.Register(lRegA);
		lAdvanced.Register(new SaveMethodGlobal.RegistrationInfo("Scene/", "Hero", "B", lB.Load, lB.Save, lB.Reset, 2, false, false));
		try
		{
			Assert.Equal(ESaveResult.Success, lAdvanced.SaveDataToFile("Scene/", "Hero", false));
			// The folder string becomes a subfolder of the persistent path, and advanced files
			// take the _Ad suffix.
			Assert.True(File.Exists(Path.Combine(m_Root, "Scene", "Hero_Ad.svg")));
			lA.m_Text = lB.m_Text = null;
			Assert.Equal(ELoadResult.Success, lAdvanced.LoadDataFromFile("Scene/", "Hero", false));
			// Each manager gets back its own text and its own registered version.
			Assert.Equal(new object[] { "a1", 1, "b1", 2 }, new object[] { lA.m_Text, lA.m_Version, lB.m_Text, lB.m_Version });

			// One manager saves, loads and resets alone.
			lA.m_Text = "a2";
			// Both texts change in memory, but only A's block is saved next. The file then holds
			// a2 alongside the old b1.
			lB.m_Text = "b2";
			Assert.Equal(ESaveResult.Success, lAdvanced.SavePartialFile("Scene/", "Hero", "A", false));
			lA.m_Text = lB.m_Text = null;
			// Loading B alone restores b1 and leaves A's text null.
			Assert.Equal(ELoadResult.Success, lAdvanced.LoadPartialFromFile("Scene/", "Hero", "B", false));
			Assert.Equal(new[] { null, "b1" }, new[] { lA.m_Text, lB.m_Text });
			Assert.Equal(ELoadResult.Success, lAdvanced.LoadPartialFromFile("Scene/", "Hero", "A", false));
			Assert.Equal("a2", lA.m_Text);
			lAdvanced.ResetPartialFile("Scene/", "Hero", "B", false);
			// The partial reset reaches only B.
			Assert.Equal(new[] { 0, 1 }, new[] { lA.m_Resets, lB.m_Resets });
		}
		finally
		{
			lAdvanced.Unregister(lRegA);
			lAdvanced.Unregister("Scene/", "Hero", "B", false);
		}

		lA.m_Text = lB.m_Text = "kept";
		// Both managers are unregistered, so the load still succeeds on the existing file but
		// neither callback runs.
		Assert.Equal(ELoadResult.Success, lAdvanced.LoadDataFromFile("Scene/", "Hero", false));
		Assert.Equal(new[] { "kept", "kept" }, new[] { lA.m_Text, lB.m_Text });
	}

	[Fact]
	public void ReadWriteData_encrypts_the_file_and_keeps_the_previous_save_as_a_copy()
	{
		NewProfileManager();
		SaveMethodQuick lQuick = ProfileManager.InstanceQuick;
		Slot lSlot = new Slot { m_Text = "first" };
		// Cloud backup asked: the save clears the no-backup flag instead of setting it.
		lQuick.Register("Crypt", lSlot.Load, lSlot.Save, lSlot.Reset, 5, false, true);
		try
		{
			// Built before the save so that it captures "first" exactly as the file's plain
			// content.
			byte[] lFirst = PlainSave(lSlot, 5);
			Assert.Equal(ESaveResult.Success, lQuick.SaveDataToFile("Crypt"));
			string lFile = Path.Combine(m_Root, "Crypt_Qu.svg");
			string lCopy = Path.Combine(m_Root, "Crypt_QuCopySave.svg");
			byte[] lOnDisk = File.ReadAllBytes(lFile);
			// The bytes on disk differ from the plain form but decrypt back to it.
			Assert.NotEqual(lFirst, lOnDisk);
			Assert.Equal(lFirst, Decrypt(lOnDisk));
			// The first save has no earlier file to copy.
			Assert.False(File.Exists(lCopy));

			lSlot.m_Text = "second";
			Assert.Equal(ESaveResult.Success, lQuick.SaveDataToFile("Crypt"));
			// After the second save, the CopySave file holds the first contents and the main file
			// holds "second".
			Assert.Equal(lFirst, Decrypt(File.ReadAllBytes(lCopy)));
			lSlot.m_Text = null;
			Assert.Equal(ELoadResult.Success, lQuick.LoadDataFromFile("Crypt"));
			Assert.Equal("second", lSlot.m_Text);

			// The main file gone, the save still goes ahead and the copy stays.
			File.Delete(lFile);
			Assert.Equal(ESaveResult.Success, lQuick.SaveDataToFile("Crypt"));
			Assert.Equal(lFirst, Decrypt(File.ReadAllBytes(lCopy)));
		}
		finally
		{
			lQuick.Unregister("Crypt");
		}
	}

	/// <summary>
	/// The plain (unencrypted) save of one quick registration: its block under the quick manager id.
	/// </summary>
	private static byte[] PlainSave(Slot aSlot, int aVersion)
	{
		// A block is the version as an int followed by the Slot data. The file is a dictionary
		// from manager id to block, with the quick method's single block keyed "QuickManagerId".
		using (MemoryStream lBlock = new MemoryStream())
		using (BinaryWriter lBlockWriter = new BinaryWriter(lBlock))
		using (MemoryStream lFile = new MemoryStream())
		using (BinaryWriter lFileWriter = new BinaryWriter(lFile))
		{
			OptzSerializer<int>.Write(lBlockWriter, aVersion);
			aSlot.Save(lBlockWriter);
			Dictionary<string, byte[]> lDictionary = new Dictionary<string, byte[]> { { "QuickManagerId", lBlock.ToArray() } };
			OptzSerializer<Dictionary<string, byte[]>, string, byte[]>.Write(lFileWriter, lDictionary);
			return lFile.ToArray();
		}
	}

	[Fact]
	public void ReadWriteDataWebPlayer_keeps_the_saves_in_PlayerPrefs()
	{
		ProfileManager lManager = NewProfileManager();
		// Swaps the file back end for PlayerPrefs for every later quick and advanced call through
		// this manager.
		lManager.SetReadWriteMethods(new ReadWriteDataWebPlayer());
		SaveMethodQuick lQuick = ProfileManager.InstanceQuick;
		Slot lSlot = new Slot { m_Text = "web" };
		lQuick.Register("Web", lSlot.Load, lSlot.Save, lSlot.Reset, 4);
		SaveMethodAdvanced lAdvanced = ProfileManager.InstanceAdvanced;
		Slot lA = new Slot { m_Text = "a1" };
		Slot lB = new Slot { m_Text = "b1" };
		lAdvanced.Register(new SaveMethodGlobal.RegistrationInfo("/", "Hero", "A", lA.Load, lA.Save, lA.Reset, 1, false, false));
		lAdvanced.Register(new SaveMethodGlobal.RegistrationInfo("/", "Hero", "B", lB.Load, lB.Save, lB.Reset, 1, false, false));
		try
		{
			string lPath = lManager.Persistent + "/Web_Qu.svg";
			Assert.Equal(EFileExistsResult.FileNotFound, lQuick.FileExists("Web", false));
			Assert.Equal(ESaveResult.Success, lQuick.SaveDataToFile("Web"));
			// No real file is written at that path.
			Assert.False(File.Exists(lPath));
			// Each block is stored as base64 under the file path plus the manager id. The quick
			// method writes the version first, so the first four bytes read back as 4.
			byte[] lBlock = Convert.FromBase64String(PlayerPrefs.GetString(lPath + "QuickManagerId"));
			Assert.Equal(4, BitConverter.ToInt32(lBlock, 0));
			// A key made of the path between asterisks is also set, and FileExists then finds the
			// save.
			Assert.True(PlayerPrefs.HasKey("*" + lPath + "*"));
			Assert.Equal(EFileExistsResult.FileExists, lQuick.FileExists("Web", false));

			lSlot.m_Text = null;
			Assert.Equal(ELoadResult.Success, lQuick.LoadDataFromFile("Web"));
			Assert.Equal(new object[] { "web", 4 }, new object[] { lSlot.m_Text, lSlot.m_Version });

			// The profile data goes the same way.
			lManager.SelectProfile("Dan");
			// The global file's ProfileManager block follows the same path-plus-id key scheme.
			Assert.True(PlayerPrefs.HasKey(lManager.Persistent + "/BaseGlobalFile_Ad.svgProfileManager"));

			Assert.Equal(EDeleteResult.Success, lQuick.DeleteFile("Web", false));
			// Deleting removes the block's key, and FileExists then reports FileNotFound.
			Assert.False(PlayerPrefs.HasKey(lPath + "QuickManagerId"));
			Assert.Equal(EFileExistsResult.FileNotFound, lQuick.FileExists("Web", false));

			// A partial save or load touches only its manager's block.
			Assert.Equal(ESaveResult.Success, lAdvanced.SaveDataToFile("/", "Hero", false));
			lA.m_Text = "a2";
			lB.m_Text = "b2";
			Assert.Equal(ESaveResult.Success, lAdvanced.SavePartialFile("/", "Hero", "A", false));
			lA.m_Text = null;
			// Loading A alone brings back a2 and leaves B's in-memory b2 alone.
			Assert.Equal(ELoadResult.Success, lAdvanced.LoadPartialFromFile("/", "Hero", "A", false));
			Assert.Equal(new[] { "a2", "b2" }, new[] { lA.m_Text, lB.m_Text });
			// A full load puts B back to b1, since only A's block was saved again.
			Assert.Equal(ELoadResult.Success, lAdvanced.LoadDataFromFile("/", "Hero", false));
			Assert.Equal(new[] { "a2", "b1" }, new[] { lA.m_Text, lB.m_Text });
		}
		finally
		{
			lQuick.Unregister("Web");
			lAdvanced.Unregister("/", "Hero", "A", false);
			lAdvanced.Unregister("/", "Hero", "B", false);
		}
	}
}
