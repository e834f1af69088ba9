// Engine stand-in (Unity): Application.LoadLevelAsync. No scenes exist in the stand-in, so loading one
// is an operation that is done at once and changes nothing.
namespace UnityEngine
{
	public static partial class Application
	{
		/// <summary>
		/// An operation already done (the stand-in has no scenes to load).
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string aLevelName)
		{
			AsyncOperation lOperation = new AsyncOperation();
			lOperation.isDone = true;
			return lOperation;
		}
	}
}
