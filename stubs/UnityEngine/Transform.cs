// Engine stand-in (Unity): position and the parent/children hierarchy (no rotation or scale: nothing sets them).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;

		internal void CopyFrom(Transform aOther)
		{
			m_LocalPosition = aOther.m_LocalPosition;
		}

		public Transform parent
		{
			get { return m_Parent; }
		}

		public void SetParent(Transform aParent, bool aWorldPositionStays)
		{
			if (ReferenceEquals(aParent, m_Parent))
			{
				return;
			}
			Vector3 lPosition = position;
			bool lWasLive = m_GameObject.IsLive;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = aParent;
			if (aParent != null)
			{
				aParent.m_Children.Add(this);
			}
			if (aWorldPositionStays)
			{
				position = lPosition;
			}
			if (lWasLive != m_GameObject.IsLive)
			{
				Player.SetHierarchyLive(m_GameObject, !lWasLive);
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int aIndex)
		{
			return m_Children[aIndex];
		}

		/// <summary>The direct children in order (a copy, so children may be moved while iterating).</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		/// <summary>Nothing sets a rotation here.</summary>
		public Vector3 localEulerAngles
		{
			get { return Vector3.zero; }
		}

		public Vector3 eulerAngles
		{
			get { return Vector3.zero; }
		}

		/// <summary>Nothing sets a scale here.</summary>
		public Vector3 localScale
		{
			get { return Vector3.one; }
		}

		public Vector3 lossyScale
		{
			get { return Vector3.one; }
		}

		/// <summary>Local point to world.</summary>
		public Vector3 TransformPoint(Vector3 aPoint)
		{
			return position + aPoint;
		}
	}
}
