/*
 * Binds the generic Igloo bases to one game: GameAtlas closes the atlas over GameResolution, and
 * each component closes over GameAtlas. Every component keeps its atlas in a public field,
 * m_Atlas, which its overridden Atlas property reads and writes directly. The ChildrenImages
 * overrides build a new empty list on each read, so these components report no child images.
 */
using System.Collections.Generic;
using BelmeZa;
using UnityEngine;

namespace SpritesGame
{
	/// <summary>
	/// What a game declares to use the atlases: its resolution enum, its atlas class, and one
	/// concrete class per Igloo component.
	/// </summary>
	public enum GameResolution
	{
		/// <summary>
		/// Declaration order fixes SD as 0 and HD as 1. The tests compare these integers with
		/// ResolutionIglooConfig.CurrentResolution.
		/// </summary>
		SD,
		HD
	}

	/// <summary>
	/// Has no members of its own. The tests fill its m_Resolutions and m_AtlasDatas lists in
	/// parallel, SD first.
	/// </summary>
	public class GameAtlas : AbstractAtlasIgloo<GameResolution>
	{
	}

	public class GameImage : AbstractImageIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}
	}

	public class GameLinkImage : AbstractLinkImageIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}

		public override List<IImageOverride> ChildrenImages
		{
			// A fresh empty list on each read, so adding to the returned list changes nothing the
			// component keeps.
			get { return new List<IImageOverride>(); }
		}
	}

	public class GameButton : AbstractButtonIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}

		public override List<IImageOverride> ChildrenImages
		{
			get { return new List<IImageOverride>(); }
		}
	}

	public class GameToggle : AbstractToggleIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}

		public override List<IImageOverride> ChildrenImages
		{
			get { return new List<IImageOverride>(); }
		}
	}

	public class GameSlider : AbstractSliderIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}

		public override List<IImageOverride> ChildrenImages
		{
			get { return new List<IImageOverride>(); }
		}
	}

	public class GameScrollbar : AbstractScrollbarIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}

		public override List<IImageOverride> ChildrenImages
		{
			get { return new List<IImageOverride>(); }
		}
	}

	public class GameSpriteRenderer : AbstractSpriteRendererIgloo<GameAtlas>
	{
		public GameAtlas m_Atlas;

		public override GameAtlas Atlas
		{
			get { return m_Atlas; }
			set { m_Atlas = value; }
		}
	}
}
