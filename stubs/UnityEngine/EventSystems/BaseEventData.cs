// Engine stand-in (Unity UI): the data every UI event carries.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// An event sent by the event system (the handlers read nothing from it).
	/// </summary>
	public partial class BaseEventData
	{
	}
}
