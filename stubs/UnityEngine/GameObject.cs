// Engine stand-in (Unity): a scene object holding components; a prefab is a GameObject kept as an asset.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string aName)
		{
			name = aName;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Player.s_GameObjects.Add(this);
		}

		public GameObject(string aName, params System.Type[] aComponents) : this(aName)
		{
			foreach (System.Type lType in aComponents)
			{
				AddComponent(lType);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		/// <summary>
		/// No range check here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted here; Unity rejects a tag not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
		}

		/// <summary>Not an asset, not destroyed, and active in the hierarchy: its behaviours get messages.</summary>
		internal bool IsLive
		{
			get { return !m_IsAsset && !m_Destroyed && activeInHierarchy; }
		}

		public void SetActive(bool aValue)
		{
			if (m_ActiveSelf == aValue)
			{
				return;
			}
			bool lWasLive = IsLive;
			m_ActiveSelf = aValue;
			if (lWasLive != IsLive)
			{
				Player.SetHierarchyLive(this, !lWasLive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type aType)
		{
			foreach (RequireComponent lRequire in aType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(lRequire.m_Type) == null)
				{
					AddComponent(lRequire.m_Type);
				}
			}
			if (typeof(Transform).IsAssignableFrom(aType))
			{
				if (!aType.IsInstanceOfType(m_Transform))
				{
					ReplaceTransform((Transform)System.Activator.CreateInstance(aType, true));
				}
				return m_Transform;
			}
			Component lComponent = (Component)System.Activator.CreateInstance(aType, true);
			lComponent.m_GameObject = this;
			Serialization.FillDefaults(lComponent, 0);
			m_Components.Add(lComponent);
			MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
			if (lBehaviour != null && !m_IsAsset)
			{
				Player.s_Behaviours.Add(lBehaviour);
			}
			if (IsLive)
			{
				Player.Activate(lComponent);
			}
			return lComponent;
		}

		internal void ReplaceTransform(Transform aTransform)
		{
			Transform lOld = m_Transform;
			aTransform.m_GameObject = this;
			aTransform.CopyFrom(lOld);
			aTransform.m_Children.AddRange(lOld.m_Children);
			foreach (Transform lChild in lOld.m_Children)
			{
				lChild.m_Parent = aTransform;
			}
			aTransform.m_Parent = lOld.m_Parent;
			if (lOld.m_Parent != null)
			{
				lOld.m_Parent.m_Children[lOld.m_Parent.m_Children.IndexOf(lOld)] = aTransform;
			}
			m_Components[0] = aTransform;
			m_Transform = aTransform;
			lOld.m_Destroyed = true;
		}

		public Component GetComponent(System.Type aType)
		{
			foreach (Component lComponent in m_Components)
			{
				if (aType.IsInstanceOfType(lComponent))
				{
					return lComponent;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component lFound = GetComponent(typeof(T));
			return lFound == null ? default(T) : (T)(object)lFound;
		}

		public T[] GetComponents<T>()
		{
			List<T> lResult = new List<T>();
			foreach (Component lComponent in m_Components)
			{
				if (lComponent is T)
				{
					lResult.Add((T)(object)lComponent);
				}
			}
			return lResult.ToArray();
		}

		/// <summary>Self first, then the children depth first; inactive objects are skipped.</summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
			{
				return default(T);
			}
			T lFound = GetComponent<T>();
			if (lFound != null)
			{
				return lFound;
			}
			foreach (Transform lChild in m_Transform.m_Children)
			{
				lFound = lChild.m_GameObject.GetComponentInChildren<T>();
				if (lFound != null)
				{
					return lFound;
				}
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects are not skipped here, while Unity's GetComponentInParent without
			// includeInactive finds components only on active objects.
			for (Transform lCurrent = m_Transform; lCurrent != null; lCurrent = lCurrent.m_Parent)
			{
				T lFound = lCurrent.m_GameObject.GetComponent<T>();
				if (lFound != null)
				{
					return lFound;
				}
			}
			return default(T);
		}
	}
}
