// Engine stand-in (Unity): the exception the engine throws on misuse.
namespace UnityEngine
{
	public class UnityException : System.Exception
	{
		public UnityException(string aMessage) : base(aMessage)
		{
		}
	}
}
