// Engine stand-in (Unity UI): the animator trigger of each selection state.
using System;

namespace UnityEngine.UI
{
	/// <summary>
	/// Trigger names set on the animator for each state.
	/// </summary>
	[Serializable]
	public partial class AnimationTriggers
	{
		[SerializeField]
		private string m_NormalTrigger = "Normal";

		[SerializeField]
		private string m_HighlightedTrigger = "Highlighted";

		[SerializeField]
		private string m_PressedTrigger = "Pressed";

		[SerializeField]
		private string m_DisabledTrigger = "Disabled";

		public string normalTrigger
		{
			get { return m_NormalTrigger; }
		}

		public string highlightedTrigger
		{
			get { return m_HighlightedTrigger; }
		}

		public string pressedTrigger
		{
			get { return m_PressedTrigger; }
		}

		public string disabledTrigger
		{
			get { return m_DisabledTrigger; }
		}
	}
}
