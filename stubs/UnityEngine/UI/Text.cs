// Engine stand-in (Unity UI): a graphic that shows a string (no glyphs are laid out).
namespace UnityEngine.UI
{
	/// <summary>
	/// A label: its text and font.
	/// </summary>
	public partial class Text : Graphic
	{
		[SerializeField]
		private string m_Text = string.Empty;

		[SerializeField]
		private Font m_Font;

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == value)
				{
					return;
				}
				m_Text = value;
				SetVerticesDirty();
			}
		}

		public Font font
		{
			get { return m_Font; }
			set
			{
				m_Font = value;
				SetAllDirty();
			}
		}
	}
}
