// Engine stand-in (Unity UI): the directions of a move event.
namespace UnityEngine.EventSystems
{
	public enum MoveDirection
	{
		Left,
		Up,
		Right,
		Down,
		None
	}
}
