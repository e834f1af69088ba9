/*
 * Static file helpers that mostly forward to System.IO.File and add a few defaults: a missing file
 * gives DateTime.MinValue as its write time, Move replaces an existing destination, and
 * GetFileName drops the extension unless asked to keep it.
 */
using System;
using System.IO;

namespace ObreVik.IO
{
    public static class File
    {
        public static DateTime GetLastWriteTime(string aFileName)
        {
            // Checks for the file first, so a missing file yields DateTime.MinValue.
            return Exists(aFileName) ? global::System.IO.File.GetLastWriteTime(aFileName) : DateTime.MinValue;
        }

        public static DateTime GetLastWriteTimeUtc(string aFileName)
        {
            return Exists(aFileName) ? global::System.IO.File.GetLastWriteTimeUtc(aFileName) : DateTime.MinValue;
        }


        public static long GetLength(string aFileName)
        {
            // Unlike the write-time helpers, this has no existence check, and FileInfo.Length
            // throws FileNotFoundException for a missing file.
            return new FileInfo(aFileName).Length;
        }

        public static bool Exists(string aFile)
        {
            return global::System.IO.File.Exists(aFile);
        }

        public static void Move(string aSource, string aDestination)
        {
            // The ordinal comparison stops a move onto the same path from deleting its own source;
            // for different paths, an existing destination is removed first because File.Move
            // won't overwrite.
            if (String.CompareOrdinal(aSource, aDestination) != 0 && Exists(aDestination))
                Delete(aDestination);
            global::System.IO.File.Move(aSource, aDestination);
        }

        public static void Copy(string aSource, string aDestination, bool aOverwrite = false)
        {
            global::System.IO.File.Copy(aSource, aDestination, aOverwrite);
        }

        public static void Delete(string aPath)
        {
            global::System.IO.File.Delete(aPath);
        }

        public static Stream OpenRead(string aPath)
        {
            return global::System.IO.File.OpenRead(aPath);
        }

        public static Stream Create(string aPath)
        {
            return global::System.IO.File.Create(aPath);
        }

        public static void CreateAndWriteAllBytes(string aPath, Byte[] aData)
        {
            using (Stream stream = Create(aPath))
            {
                using (var writer = new BinaryWriter(stream))
                {
                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, and
                    // disposing the writer also closes the stream.
                    writer.Write(aData);
                }
            }
        }

        public static string GetFileName(string aPath, bool aWithExtension = false)
        {
            return aWithExtension ? Path.GetFileName(aPath) : Path.GetFileNameWithoutExtension(aPath);
        }
    }
}
