/*
 * Forwards to Path.GetFullPath to turn a relative path into an absolute one.
 */
using System.IO;

namespace ObreVik.IO
{
    public static class PathUtils
    {
        public static string GetFullPath(string aPath)
        {
            return Path.GetFullPath(aPath);
        }
    }
}
