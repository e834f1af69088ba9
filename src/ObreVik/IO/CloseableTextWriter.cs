/*
 * Abstract TextWriter base that passes a format provider through and overrides Close with an empty
 * body.
 */
using System;
using System.IO;
namespace ObreVik.IO
{
    public abstract class CloseableTextWriter : TextWriter
    {
        protected CloseableTextWriter(IFormatProvider aFormatProvider) : base (aFormatProvider) { }

        public override void Close() { }
    }
}
