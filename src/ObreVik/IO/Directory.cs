/*
 * Static wrappers that forward to System.IO.Directory; the global:: prefix is needed because this
 * class's own name, Directory, would otherwise shadow the framework type.
 */
using System.IO;
using UnityEngine;

namespace ObreVik.IO
{
    public static class Directory
    {
        public static string[] GetFiles(string aPath)
        {
            return global::System.IO.Directory.GetFiles(aPath);
        }

        public static string[] GetDirectories(string aPath)
        {
            return global::System.IO.Directory.GetDirectories(aPath);
        }

        public static bool Exists(string aPath)
        {
            return global::System.IO.Directory.Exists(aPath);
        }

        public static bool CreateDirectory(string aPath)
        {
            var directoryInfo = global::System.IO.Directory.CreateDirectory(aPath);
            return directoryInfo != null && directoryInfo.Exists;
        }

        /// <summary>
        /// Recursive by default, so a plain call removes the folder together with everything in it.
        /// </summary>
        public static void Delete(string aPath, bool aRecursive = true)
        {
            global::System.IO.Directory.Delete(aPath, aRecursive);
        }

        public static string GetCurrentDirectory()
        {
            // Returns Unity's Application.dataPath, not the process working directory.
            return Application.dataPath; 
        }
    }
}
