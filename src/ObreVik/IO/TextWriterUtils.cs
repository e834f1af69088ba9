/*
 * Closes the given writer through its Close method; a null argument throws NullReferenceException.
 */
using System.IO;
namespace ObreVik.IO
{
    public static class TextWriterUtils
    {
        public static void CloseTextWriter(TextWriter aTextWriter)
        {
            aTextWriter.Close();
        }
    }
}
