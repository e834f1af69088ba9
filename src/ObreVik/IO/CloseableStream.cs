/*
 * Abstract Stream base with only a protected constructor and no members of its own.
 */
using System.IO;

namespace ObreVik.IO
{
    public abstract class CloseableStream : Stream
    {
        protected CloseableStream() {}
    }
}
