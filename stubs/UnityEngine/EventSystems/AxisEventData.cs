// Engine stand-in (Unity UI): the data of a move (navigation) event.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// A move with its axis vector and its main direction.
	/// </summary>
	public partial class AxisEventData : BaseEventData
	{
		public Vector2 moveVector { get; set; }

		public MoveDirection moveDir { get; set; }
	}
}
