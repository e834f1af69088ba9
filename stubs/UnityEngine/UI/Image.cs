// Engine stand-in (Unity UI): a graphic that shows a sprite.
namespace UnityEngine.UI
{
	/// <summary>
	/// Shows <see cref="overrideSprite"/> when set (a state sprite), else <see cref="sprite"/>: a
	/// quad the size of the sprite's rect, UVs over that rect of its texture.
	/// </summary>
	public partial class Image : Graphic
	{
		[SerializeField]
		private Sprite m_Sprite;

		private Sprite m_OverrideSprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (ReferenceEquals(m_Sprite, value))
				{
					return;
				}
				m_Sprite = value;
				SetAllDirty();
			}
		}

		/// <summary>
		/// Reads back the sprite shown: the override, or the sprite when there is none.
		/// </summary>
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
			set
			{
				if (ReferenceEquals(m_OverrideSprite, value))
				{
					return;
				}
				m_OverrideSprite = value;
				SetAllDirty();
			}
		}

		protected override void OnPopulateMesh(VertexHelper aVertexHelper)
		{
			Sprite lSprite = overrideSprite;
			if (lSprite == null || lSprite.texture == null)
			{
				base.OnPopulateMesh(aVertexHelper);
				return;
			}
			Rect lRect = lSprite.rect;
			Texture lTexture = lSprite.texture;
			Rect lUV = new Rect(lRect.x / lTexture.width, lRect.y / lTexture.height, lRect.width / lTexture.width, lRect.height / lTexture.height);
			AddQuad(aVertexHelper, new Rect(-lRect.width / 2f, -lRect.height / 2f, lRect.width, lRect.height), lUV);
		}
	}
}
