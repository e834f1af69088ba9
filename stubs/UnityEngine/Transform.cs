// Engine stand-in (Unity): position, scale and the parent/children hierarchy (rotation is kept, not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Vector3 m_LocalEulerAngles;
		Vector3 m_LocalScale = Vector3.one;

		internal void CopyFrom(Transform aOther)
		{
			m_LocalPosition = aOther.m_LocalPosition;
			m_LocalEulerAngles = aOther.m_LocalEulerAngles;
			m_LocalScale = aOther.m_LocalScale;
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform aParent)
		{
			SetParent(aParent, true);
		}

		public void SetParent(Transform aParent, bool aWorldPositionStays)
		{
			if (ReferenceEquals(aParent, m_Parent))
			{
				return;
			}
			Vector3 lPosition = position;
			Vector3 lScale = lossyScale;
			Vector3 lEuler = eulerAngles;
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
				Vector3 lParentScale = aParent == null ? Vector3.one : aParent.lossyScale;
				m_LocalScale = new Vector3(Div(lScale.x, lParentScale.x), Div(lScale.y, lParentScale.y), Div(lScale.z, lParentScale.z));
				m_LocalEulerAngles = aParent == null ? lEuler : lEuler - aParent.eulerAngles;
			}
			if (lWasLive != m_GameObject.IsLive)
			{
				Player.SetHierarchyLive(m_GameObject, !lWasLive);
			}
		}

		static float Div(float aValue, float aBy)
		{
			return aBy == 0f ? aValue : aValue / aBy;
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
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalEulerAngles; }
			set { m_LocalEulerAngles = value; }
		}

		public Vector3 eulerAngles
		{
			get { return m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles; }
			set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		/// <summary>Local point to world (translation and scale).</summary>
		public Vector3 TransformPoint(Vector3 aPoint)
		{
			Vector3 lPoint = Vector3.Scale(aPoint, m_LocalScale) + m_LocalPosition;
			return m_Parent == null ? lPoint : m_Parent.TransformPoint(lPoint);
		}

		public Vector3 InverseTransformPoint(Vector3 aPoint)
		{
			Vector3 lPoint = m_Parent == null ? aPoint : m_Parent.InverseTransformPoint(aPoint);
			lPoint = lPoint - m_LocalPosition;
			return new Vector3(Div(lPoint.x, m_LocalScale.x), Div(lPoint.y, m_LocalScale.y), Div(lPoint.z, m_LocalScale.z));
		}
	}
}
