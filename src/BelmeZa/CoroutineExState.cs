/*
 * Four states a CoroutineEx can be in.
 */
namespace BelmeZa
{
	public enum CoroutineExState
	{
		Running,
		Paused,
		Finished,
		Dead,
	}
}
