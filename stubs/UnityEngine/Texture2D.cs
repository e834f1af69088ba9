// Engine stand-in (Unity): a texture with real pixel storage (row 0 is the bottom row); nothing is uploaded.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		static Texture2D s_White;
		Color32[] m_Pixels;
		int m_Width;
		int m_Height;

		public Texture2D(int aWidth, int aHeight) : this(aWidth, aHeight, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int aWidth, int aHeight, TextureFormat aFormat, bool aMipmap)
		{
			// aFormat and aMipmap are ignored here, while Unity uses them to choose the pixel
			// storage and a mip chain.
			m_Width = aWidth;
			m_Height = aHeight;
			m_Pixels = new Color32[aWidth * aHeight];
		}

		public override int width
		{
			get { return m_Width; }
			set { }
		}

		public override int height
		{
			get { return m_Height; }
			set { }
		}

		/// <summary>A shared 4x4 white texture.</summary>
		public static Texture2D whiteTexture
		{
			get
			{
				if (s_White == null)
				{
					s_White = new Texture2D(4, 4) { name = "UnityWhite" };
					s_White.SetPixels32(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(new Color32(255, 255, 255, 255), 16)));
				}
				return s_White;
			}
		}

		/// <summary>Coordinates are clamped to the texture.</summary>
		public Color GetPixel(int aX, int aY)
		{
			// Out-of-range coordinates are always clamped here, while Unity clamps or repeats them
			// by the texture's wrap mode.
			aX = Mathf.Clamp(aX, 0, m_Width - 1);
			aY = Mathf.Clamp(aY, 0, m_Height - 1);
			return m_Pixels[aY * m_Width + aX];
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])m_Pixels.Clone();
		}

		public void SetPixels32(Color32[] aPixels)
		{
			if (aPixels == null || aPixels.Length != m_Pixels.Length)
			{
				throw new UnityException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data in the texture.");
			}
			aPixels.CopyTo(m_Pixels, 0);
		}

		public void Apply()
		{
		}

		public void Apply(bool aUpdateMipmaps, bool aMakeNoLongerReadable)
		{
		}
	}
}
