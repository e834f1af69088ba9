// Engine stand-in (Unity): the base of every engine object; a destroyed object equals null.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives engine objects an id, a name and Unity's null semantics, where a destroyed object
	/// equals null and converts to false; DontDestroyOnLoad does nothing here, unlike Unity, which
	/// keeps the object across scene loads.
	/// </summary>
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceId = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_InstanceId;
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		public override bool Equals(object aOther)
		{
			if (aOther != null && !(aOther is Object))
			{
				return false;
			}
			return this == (Object)aOther;
		}

		public override string ToString()
		{
			return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
		}

		internal static bool IsNull(Object aObject)
		{
			return ReferenceEquals(aObject, null) || aObject.m_Destroyed;
		}

		public static bool operator ==(Object aLeft, Object aRight)
		{
			bool lLeftNull = IsNull(aLeft);
			bool lRightNull = IsNull(aRight);
			if (lLeftNull || lRightNull)
			{
				return lLeftNull && lRightNull;
			}
			return ReferenceEquals(aLeft, aRight);
		}

		public static bool operator !=(Object aLeft, Object aRight)
		{
			return !(aLeft == aRight);
		}

		public static implicit operator bool(Object aObject)
		{
			return !IsNull(aObject);
		}

		/// <summary>Destroyed at the end of the current frame.</summary>
		public static void Destroy(Object aObject)
		{
			if (!IsNull(aObject))
			{
				Player.s_PendingDestroy.Add(aObject);
			}
		}

		public static void DestroyImmediate(Object aObject)
		{
			Player.DestroyNow(aObject);
		}

		public static void DontDestroyOnLoad(Object aObject)
		{
		}

		public static Object Instantiate(Object aOriginal)
		{
			return Player.Clone(aOriginal);
		}

		public static T Instantiate<T>(T aOriginal) where T : Object
		{
			return (T)Player.Clone(aOriginal);
		}

		public static Object FindObjectOfType(System.Type aType)
		{
			foreach (GameObject lObject in Player.s_GameObjects)
			{
				if (!lObject.m_Destroyed && lObject.activeInHierarchy)
				{
					Component lFound = lObject.GetComponent(aType);
					if (lFound != null)
					{
						return lFound;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}
}
