/*
 * Converts between long values and byte runs in little-endian order, with the least significant
 * byte at the lowest index.
 */
using System;

namespace ObreVik.IO
{
    public sealed class LittleEndianBitConverter : EndianBitConverter
    {
        public sealed override bool IsLittleEndian()
        {
            return true;
        }

        public sealed override Endianness Endianness
        {
            get { return Endianness.LittleEndian; }
        }

        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            for (int i = 0; i < bytes; i++)
            {
                // Value 0x1234 with bytes 2 writes 0x34 at index, then 0x12 at index+1.
                buffer[i + index] = unchecked((byte)(value & 0xff));
                value >>= 8;
            }
        }

        protected override long FromBytes(Byte[] buffer, int startIndex, int bytesToConvert)
        {
            // Just follow the shifting pattern.
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
            {
                // Reads the run from its last byte back to its first, so {0x34,0x12} gives 0x12,
                // then (0x12<<8)|0x34 = 0x1234.
                ret = unchecked((ret << 8) | (buffer[startIndex + bytesToConvert - 1 - i]));
            }
            return ret;
        }
    }
}
