using System;
using System.Collections.Generic;
using BelmeZa;
using UnityEngine;

/// <summary>
/// The host's part: builds the first scene in code, as the engine would load it, and runs the
/// engine stand-in's frame loop until the launcher has started every manager. What the program
/// logs is printed by the stand-in's console.
/// </summary>
static class Program
{
	/// <summary>
	/// The manager prefabs of the first scene, in the launcher's order: each prefab is a
	/// GameObject with one component, referenced by its script's type as a scene does.
	/// </summary>
	static readonly string[] s_Managers =
	{
		"BelmeZa.LogsInitializationManager, Assembly-CSharp",
		"BelmeZa.ProfileManager, Assembly-CSharp",
		"BelmeZa.ResourcesLoader, Assembly-CSharp",
		"BelmeZa.AtlasMakerCacheManager, Assembly-CSharp",
	};

	static int Main()
	{
		var _List = new List<RData>();
		foreach (string _TypeName in s_Managers)
		{
			Type _Type = Type.GetType(_TypeName, true);
			GameObject _Prefab = Player.CreatePrefab(_Type.Name);
			_Prefab.AddComponent(_Type);
			string _Path = "Managers/" + _Type.Name;
			Player.RegisterAsset(_Path, _Prefab);
			_List.Add(new RData(Guid.NewGuid().ToString("N"), _Type.Name, _Path, string.Empty, typeof(GameObject).FullName));
		}

		bool _Launched = false;
		AbstractLauncher<RData>.OnLaunched += aLauncher => _Launched = true;

		// Serialized fields are set before Awake: the launcher wakes when its object is activated.
		var _Launcher = new GameObject("Launcher");
		_Launcher.SetActive(false);
		_Launcher.AddComponent<RDataLauncher>().m_List = _List;
		_Launcher.SetActive(true);

		bool _Done = Player.RunUntil(() => _Launched, 1000);
		Player.Run(5);
		return _Done ? 0 : 1;
	}
}
