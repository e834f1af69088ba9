// Engine stand-in (Unity UI): the scene's event system, which keeps the selected object.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The last enabled EventSystem is <see cref="current"/>. Changing the selection sends
	/// OnDeselect to the old object and OnSelect to the new one.
	/// </summary>
	public partial class EventSystem : UIBehaviour
	{
		private static EventSystem s_Current;

		private GameObject m_CurrentSelected;

		private bool m_Selecting;

		public static EventSystem current
		{
			get { return s_Current; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		/// <summary>
		/// A selection made from inside OnSelect/OnDeselect is ignored.
		/// </summary>
		public void SetSelectedGameObject(GameObject aSelected)
		{
			if (m_Selecting || ReferenceEquals(aSelected, m_CurrentSelected))
			{
				return;
			}
			m_Selecting = true;
			BaseEventData lEventData = new BaseEventData();
			try
			{
				EventRouter.Execute<IDeselectHandler>(m_CurrentSelected, aHandler => aHandler.OnDeselect(lEventData));
				m_CurrentSelected = aSelected;
				EventRouter.Execute<ISelectHandler>(m_CurrentSelected, aHandler => aHandler.OnSelect(lEventData));
			}
			finally
			{
				m_Selecting = false;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			s_Current = this;
		}

		protected override void OnDisable()
		{
			if (ReferenceEquals(s_Current, this))
			{
				s_Current = null;
			}
			base.OnDisable();
		}
	}
}
