// Engine stand-in (Unity): the IMGUI event of the current OnGUI pass.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		Repaint = 7,
		Layout = 8,
	}

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }

		public int button { get; set; }

		public Vector2 mousePosition { get; set; }
	}
}
