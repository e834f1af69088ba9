/*
 * Closes a Mutex handle through a static helper.
 */
using System.Threading;

namespace ObreVik.Threading
{
	public class MutexUtils
	{
		public static void CloseMutex(Mutex aMutex)
		{
			aMutex.Close();
		}
	}
}
