// Engine stand-in (Unity): a component that can be enabled and disabled (OnEnable / OnDisable).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Running;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (value && m_GameObject != null && m_GameObject.IsLive)
				{
					Player.Activate(this);
				}
				else if (!value)
				{
					Player.Deactivate(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && m_GameObject != null && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy; }
		}
	}
}
