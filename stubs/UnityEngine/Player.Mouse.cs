// Engine stand-in (Unity): the host's mouse entry — where the pointer is for the OnGUI passes.
namespace UnityEngine
{
	public static partial class Player
	{
		/// <summary>Puts the pointer at this GUI position (Input.mousePosition, and Event.current.mousePosition in the Layout and Repaint passes).</summary>
		public static void MoveMouse(Vector2 aPosition)
		{
			Input.mousePosition = aPosition;
		}
	}
}
