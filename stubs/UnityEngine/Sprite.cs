// Engine stand-in (Unity): a rectangle of a texture with a pivot, pixels-per-unit and border.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		/// <summary>In pixels from the rect's corner, as the engine gives it.</summary>
		public Vector2 pivot { get; private set; }

		public float pixelsPerUnit { get; private set; }

		public Vector4 border { get; private set; }

		/// <summary>aPivot is normalised (0..1 of the rect).</summary>
		public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot)
		{
			return Create(aTexture, aRect, aPivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
		}

		public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot, float aPixelsPerUnit, uint aExtrude, SpriteMeshType aMeshType, Vector4 aBorder)
		{
			if (aTexture == null)
			{
				return null;
			}
			if (aRect.x < 0 || aRect.y < 0 || aRect.xMax > aTexture.width || aRect.yMax > aTexture.height)
			{
				Debug.LogError("Could not create sprite: the rect is outside the texture.");
				return null;
			}
			return new Sprite
			{
				texture = aTexture,
				rect = aRect,
				pivot = new Vector2(aPivot.x * aRect.width, aPivot.y * aRect.height),
				pixelsPerUnit = aPixelsPerUnit,
				border = aBorder,
			};
		}
	}
}
