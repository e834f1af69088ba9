// Engine stand-in (Unity): assets by path, from the store the host fills (Player.RegisterAsset).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		/// <summary>Assets already handed out (OnAfterDeserialize ran).</summary>
		internal static readonly HashSet<Object> s_Loaded = new HashSet<Object>();

		public static Object Load(string aPath)
		{
			Object lAsset;
			if (!s_Assets.TryGetValue(aPath, out lAsset) || Object.IsNull(lAsset))
			{
				return null;
			}
			return Loaded(lAsset);
		}

		/// <summary>The asset at the path if it is of that type (a component of a prefab for component types).</summary>
		public static Object Load(string aPath, System.Type aType)
		{
			Object lAsset = Load(aPath);
			if (lAsset is GameObject && !aType.IsInstanceOfType(lAsset) && (typeof(Component).IsAssignableFrom(aType) || aType.IsInterface))
			{
				return ((GameObject)lAsset).GetComponent(aType);
			}
			return aType.IsInstanceOfType(lAsset) ? lAsset : null;
		}

		public static T Load<T>(string aPath) where T : Object
		{
			Object lAsset = Load(aPath, typeof(T));
			return lAsset == null ? Placeholder(typeof(T), aPath) as T : (T)lAsset;
		}

		public static Object GetBuiltinResource(System.Type aType, string aPath)
		{
			return Load(aPath, aType) ?? Placeholder(aType, aPath);
		}

		public static void UnloadAsset(Object aAsset)
		{
		}

		/// <summary>The first load of an asset runs its OnAfterDeserialize (bundles load through here too).</summary>
		internal static Object Loaded(Object aAsset)
		{
			if (s_Loaded.Add(aAsset) && aAsset is ISerializationCallbackReceiver)
			{
				((ISerializationCallbackReceiver)aAsset).OnAfterDeserialize();
			}
			return aAsset;
		}

		/// <summary>Missing art is a blank placeholder (a font, a white texture or sprite); other assets are null.</summary>
		static Object Placeholder(System.Type aType, string aPath)
		{
			Object lAsset = null;
			if (aType == typeof(Font))
			{
				lAsset = new Font();
			}
			else if (aType == typeof(Texture2D) || aType == typeof(Texture))
			{
				lAsset = new Texture2D(4, 4);
			}
			else if (aType == typeof(Sprite))
			{
				lAsset = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			}
			if (lAsset != null)
			{
				lAsset.name = System.IO.Path.GetFileNameWithoutExtension(aPath);
				s_Assets[aPath] = lAsset;
			}
			return lAsset;
		}
	}
}
