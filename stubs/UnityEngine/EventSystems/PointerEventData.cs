// Engine stand-in (Unity UI): the data of a pointer event.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// A pointer event.
	/// </summary>
	public partial class PointerEventData : BaseEventData
	{
	}
}
