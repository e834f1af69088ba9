using UnityEngine;
using System;
using System.IO;
#if UNITY_EDITOR
using UnityEditor;

#endif

namespace BelmeZa
{
	public struct IglooPath
	{
		public string Prefix { get; private set; }
		public string BasePath { get; private set; }
		public string Suffix { get; private set; }
		public string CurrentPath { get; private set; }
		public bool IsSet { get; private set; }      
		
		public IglooPath(string aPrefix, string aBasePath, string aSuffix) : this()
		{
			Prefix = aPrefix;
			BasePath = aBasePath;
			Suffix = aSuffix;
			
			CurrentPath = Path.Combine(Prefix, Path.Combine(BasePath, Suffix));
			IsSet = !string.IsNullOrEmpty(BasePath);
		}
		
		public IglooPath(IglooPath aBasePath, string aPath) : this(IglooPathExtension.Create(aBasePath, aPath))
		{
		}
		
		public IglooPath(string aBasePath) : this(string.Empty, aBasePath, string.Empty)
		{
		}
		
		public override string ToString()
		{
			return CurrentPath;
		}
		
		public static implicit operator string(IglooPath a)
		{
			return a.CurrentPath;
		}
		
		public static UnityEngine.Object LoadResource(IglooPath aPath)
		{
			if (!aPath.IsResources())
			{
				return null;
			}
			
			return Resources.Load(IglooPathExtension.RemoveExtension(aPath.ResourcesRelative()));
		}
		
		public static T LoadResource<T>(IglooPath aPath) where T : UnityEngine.Object
		{
			if (!aPath.IsResources())
			{
				return default(T);
			}
			
			return Resources.Load<T>(IglooPathExtension.RemoveExtension(aPath.ResourcesRelative()));
		}
		
		
		#region Const
		public static readonly IglooPath ART = new IglooPath("Art");
		public static readonly IglooPath LIBRARY = new IglooPath("Library");
		public static readonly IglooPath LIBRARY_ENGINE = new IglooPath(LIBRARY, "Engine");
		
		public static readonly IglooPath LIBRARY_EDITOR = new IglooPath(LIBRARY, "Editor");
		public static readonly IglooPath LIBRARY_IGLOO_EDITOR = new IglooPath(LIBRARY, "iGlooEditor");
		//Igloo Package  
		public static readonly IglooPath PACKAGE = new IglooPath("Packages");
		
		//Gizmos
		public static readonly IglooPath GIZMOS = new IglooPath("Gizmos");
		
		//_iGloo
		public static readonly IglooPath RESOURCES = new IglooPath("Shared/Resources/iGlooResources");
		public static readonly IglooPath EDITOR = new IglooPath("Shared/Editor");
		public static readonly IglooPath SCRIPT = new IglooPath("Shared/Scripts");
		
		public static readonly IglooPath TEMP = new IglooPath("../../Temp");
		
		//External
		public static readonly IglooPath EXTERNAL = new IglooPath("../../Igloo_External");
		
		//preferences
		public static readonly IglooPath ATLAS_MAKER_EDITOR_CONFIG = EDITOR.Create("AtlasMaker/AtlasMakerEditorConfig.asset");
		public static readonly IglooPath ATLAS_MAKER_EDITOR_SCRIPTS = EDITOR.Create("AtlasMaker");
		public static readonly IglooPath ATLAS_MAKER_RUNTIME_SCRIPTS = SCRIPT.Create("AtlasMaker");
		
		public static readonly IglooPath ASSET_IMPORTER_CONFIG = EDITOR.Create("AssetImporter/AssetImporterConfig.asset");
		public static readonly IglooPath ASSET_BUNDLE_CONFIG = EDITOR.Create("AssetBundle/AssetBundleConfig.asset");
		
		public static readonly IglooPath RDATA_CONFIG = RESOURCES.Create("RData/RData.asset");
		
		public static readonly IglooPath SCREEN_RESOLUTION_CONFIG = RESOURCES.Create("Resolution/ResolutionConfig.asset");
		public static readonly IglooPath RESOLUTION_EDITOR_SCRIPT = EDITOR.Create("Resolution/ResolutionEditor.cs");
		
		public static readonly IglooPath MULTISPRITE_CONFIG = RESOURCES.Create("MultiSprite/MultiSpriteConfig.asset");
		public static readonly IglooPath MULTISPRITE_SHADER = RESOURCES.Create("Multisprite/IWAShader.shader");
		public static readonly IglooPath MULTISPRITE_EXPORTER = EXTERNAL.Create("IWExporter");
		
		public static readonly IglooPath LOG_4_NET_CONFIG = RESOURCES.Create("Log4Net/UnityEditorConfigurator.asset");
		
		public static readonly IglooPath SCREEN_MANAGER_LAYER = RESOURCES.Create("ScreenManager/Layers.asset");
		
		public static readonly IglooPath STRIPPING_TOOL = IglooPathExtension.Create(EXTERNAL, "Stripping Tool/UnityLinkXmlGenerator.exe");
		
		public static readonly IglooPath EMPTY = new IglooPath(string.Empty);
		#endregion
	}
	
	public static class IglooPathExtension
	{
		#region Const
		private const string BASE_IGLOO_RELATIVE_PATH = "_iGloo";
		
		private static string AbsolutePath
		{
			get {
				if(!string.IsNullOrEmpty(s_AbsolutePath)){
					return s_AbsolutePath;
				}
				else {
					s_AbsolutePath = Path.Combine(Application.dataPath,  BASE_IGLOO_RELATIVE_PATH);
					return s_AbsolutePath;
				}
			}
		}
		
		private static string ProjectRelativePath
		{
			get {
				if(!string.IsNullOrEmpty(s_RelativeProjectPath)){
					return s_RelativeProjectPath;
				}
				else {
					s_RelativeProjectPath =  Path.Combine("Assets",  BASE_IGLOO_RELATIVE_PATH);
					return s_RelativeProjectPath;
				}
			}
		}
		
		private static string AssetRelativePath
		{ 
			get { return BASE_IGLOO_RELATIVE_PATH; }
		}
		
		#endregion
		
		#region String
		private static string s_AbsolutePath = string.Empty;
		private static string s_RelativeProjectPath = string.Empty;
		#endregion
		
		#region Method         
		
		public static IglooPath Format(this IglooPath aPath, params object[] aParam)
		{
			return new IglooPath(aPath.Prefix, string.Format(aPath.BasePath, aParam), string.Empty);
		}
		
		public static IglooPath Absolute(this IglooPath aPath)
		{
			return new IglooPath(AbsolutePath, aPath.BasePath, aPath.Suffix); 
		}
		
		public static IglooPath ProjectRelative(this IglooPath aPath)
		{
			return new IglooPath(ProjectRelativePath, aPath.BasePath, aPath.Suffix);
		}
		
		public static IglooPath AssetsRelative(this IglooPath aPath)
		{
			return new IglooPath(AssetRelativePath,aPath.BasePath, aPath.Suffix);
		}
		
		public static IglooPath ResourcesRelative(this IglooPath aPath)
		{
			string lFullPath = aPath.ProjectRelative().UseSlash();
			int lResourcesPos = lFullPath.IndexOf(@"/Resources/", StringComparison.Ordinal);
			
			if (lResourcesPos == -1)
			{
				return IglooPath.EMPTY;
			} 
			
			lResourcesPos += @"/Resources/".Length;
			var lLength = lFullPath.Length - lResourcesPos;
			return new IglooPath(lFullPath.Substring(lResourcesPos, lLength));
		}
		
		public static bool IsResources(this IglooPath aPath)
		{
			return aPath.ProjectRelative().UseSlash().Contains(@"/Resources/");
		}
		
		public static bool IsFolder(this IglooPath aPath)
		{
			return aPath.IsSet && IsFolder(aPath.ToString());
		}
		
		public static bool IsFolder(string aPath)
		{
			if (!Exists(aPath))
			{
				return !Path.HasExtension(aPath);
			}
			
			FileAttributes attr = File.GetAttributes(ObreVik.IO.PathUtils.GetFullPath(aPath));
			return (attr & FileAttributes.Directory) == FileAttributes.Directory;
		}
		
		public static bool IsFile(this IglooPath aPath)
		{
			return aPath.IsSet && IsFile(aPath.ToString());
		}
		
		public static bool IsFile(string aPath)
		{
			if (!Exists(aPath))
			{
				return Path.HasExtension(aPath);
			}
			
			return !IsFolder(aPath);
		}
		
		public static bool Exists(this IglooPath aPath) 
		{
			return Exists(aPath.ToString());
		}
		
		public static bool Exists(string aPath)
		{
			if(Application.isWebPlayer)
			{
				return false;
			}
			
			var lIsFolder = Directory.Exists(aPath);
			
			return lIsFolder || File.Exists(aPath);
		}
		
		public static string[] Split(this IglooPath aPath, char aChar)
		{
			return aPath.CurrentPath.Split(aChar);
		}
		
		public static string[] GetFilesAtPath(this IglooPath aPath)
		{
			return aPath.IsFolder() ? Directory.GetFiles(aPath.Absolute()) : new string [0];
		}
		
		public static IglooPath Create(this IglooPath aBasePath, string aPath)
		{
			return new IglooPath(Path.Combine(aBasePath, aPath));
		}
		
		public static IglooPath Combine(this IglooPath aPath, string aValue)
		{
			return new IglooPath(aPath.Prefix, aPath.BasePath, Path.Combine(aPath.Suffix, aValue));
		}
		
		public static IglooPath Copy(this IglooPath aPath)
		{
			return new IglooPath(aPath.Prefix, aPath.BasePath, aPath.Suffix);
		}
		
		public static IglooPath Up(this IglooPath aPath)
		{
			return aPath.Up(1);
		}
		
		public static IglooPath Up(this IglooPath aPath, int aCount)
		{
			if(aCount == 0)
			{
				return aPath.Copy();
			} 
			
			string lValue = string.Empty;
			for(int i = 0; i < aCount; i++)
			{
				if(i > 0)
				{
					lValue += "/";
				}
				lValue += "..";
			}
			
			return new IglooPath(aPath.Prefix, aPath.BasePath, Path.Combine(aPath.Suffix, lValue));
		}
		
		public static IglooPath Folder(this IglooPath aPath)
		{
			return aPath.IsFolder() ? aPath.Copy() : aPath.RemoveFileName();
		}
		
		public static IglooPath RemoveExtension(this IglooPath aPath)
		{
			if (aPath.IsFolder() || !aPath.HasExtension())
			{
				return aPath.Copy();
			}
			
			return new IglooPath(aPath.Prefix, aPath.BasePathAndSuffix().Replace(aPath.ExtensionWithDot(), string.Empty), string.Empty);
		}
		
		public static IglooPath RemoveFileName(this IglooPath aPath)
		{
			if (aPath.IsFolder() || !aPath.HasExtension())
			{
				return aPath.Copy();
			}
			
			return new IglooPath(aPath.Prefix, aPath.BasePathAndSuffix().Replace(aPath.FullName(), string.Empty), string.Empty);
		}
		
		public static string BasePathAndSuffix(this IglooPath aPath)
		{
			return Path.Combine(aPath.BasePath, aPath.Suffix);
		}
		
		public static string FileName(this IglooPath aPath)
		{
			return !aPath.IsFile() ? string.Empty : Path.GetFileNameWithoutExtension(aPath);
		}
		
		public static string FullName(this IglooPath aPath)
		{
			return !aPath.IsFile() ? string.Empty : Path.GetFileName(aPath);
		}
		
		public static string ExtensionWithDot(this IglooPath aPath)
		{
			return !aPath.HasExtension() ? string.Empty : Path.GetExtension(aPath);
		}
		
		public static string Extension(this IglooPath aPath)
		{
			string lValue = aPath.ExtensionWithDot();
			
			if(string.IsNullOrEmpty(lValue))
			{
				return string.Empty;	
			}
			
			if(lValue.StartsWith("."))
			{
				lValue = lValue.Substring(1, lValue.Length-1);
			}
			
			return lValue;
			
		}
		public static bool HasExtension(this IglooPath aPath)
		{
			return aPath.IsFile() && aPath.IsSet && Path.HasExtension(aPath);
		}
		
		public static string Replace(this IglooPath aPath, char aReplace, char aReplacement)
		{
			return aPath.CurrentPath.Replace(aReplace, aReplacement);
		}
		
		public static string Replace(this IglooPath aPath, string aReplace, string aReplacement)
		{
			return aPath.CurrentPath.Replace(aReplace, aReplacement);
		}
		
		public static string UseSlash(this IglooPath aPath)
		{
			return aPath.Replace('\\', '/');
		}
		
		public static string UseBackslash(this IglooPath aPath)
		{
			return aPath.Replace('/', '\\');
		}
		
		
		#endregion
	}
}
