// Engine stand-in (Unity UI): the data every UI event carries.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Event data tied to the event system that sent it (may be null when none is in the scene).
	/// </summary>
	public partial class BaseEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem aEventSystem)
		{
			m_EventSystem = aEventSystem;
		}
	}
}
