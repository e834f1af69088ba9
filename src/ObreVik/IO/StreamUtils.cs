/*
 * Closes the given stream through its Close method; a null argument throws NullReferenceException.
 */
using System.IO;
namespace ObreVik.IO
{
    public static class StreamUtils
    {
        public static void CloseStream(Stream aStream)
        {
            aStream.Close();
        }
    }
}
