// Engine stand-in (Unity): components that only need to exist (no physics, rendering or animation here).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
	}

	public class Renderer : Component
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class Animation : Behaviour
	{
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		/// <summary>Triggers set and not yet reset (nothing consumes them here).</summary>
		internal readonly HashSet<string> m_Triggers = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetTrigger(string aName)
		{
			m_Triggers.Add(aName);
		}

		public void ResetTrigger(string aName)
		{
			m_Triggers.Remove(aName);
		}
	}

	public class Camera : Behaviour
	{
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }

		public bool pixelPerfect { get; set; }
	}
}
