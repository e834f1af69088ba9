// Engine stand-in (Unity): the IMGUI event of the current OnGUI pass.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12,
	}

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }

		public int button { get; set; }

		public Vector2 mousePosition { get; set; }

		public void Use()
		{
			type = EventType.Used;
		}
	}
}
