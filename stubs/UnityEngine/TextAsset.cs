// Engine stand-in (Unity): a text or binary asset.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset(string aText) : this(System.Text.Encoding.UTF8.GetBytes(aText ?? ""))
		{
		}

		/// <summary>Stand-in only: an asset made from bytes (bundles, tests).</summary>
		public TextAsset(byte[] aBytes)
		{
			m_Bytes = aBytes;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(m_Bytes); }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
