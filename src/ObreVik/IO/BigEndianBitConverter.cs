/*
 * Converts between long values and byte runs in big-endian order, with the most significant byte
 * at the lowest index.
 */
using System;

namespace ObreVik.IO
{
    public sealed class BigEndianBitConverter : EndianBitConverter
    {
        public sealed override bool IsLittleEndian()
        {
            return false;
        }

        public sealed override Endianness Endianness
        {
            get { return Endianness.BigEndian; }
        }

        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            // Of the bytes we want to copy, we're currently
            // taking the *last* byte first.
            int lastByte = index + bytes - 1;
            for (int i = 0; i < bytes; i++)
            {
                // Walks backward from the last slot and stores the low byte each time, so value
                // 0x1234 with bytes 2 and index 0 sets buffer[1]=0x34, then buffer[0]=0x12.
                buffer[lastByte - i] = unchecked((byte)(value & 0xff));
                value >>= 8;
            }
        }

        protected override long FromBytes(Byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
            {
                // Shifts left and ORs in each next byte, so {0x12,0x34} becomes 0x1234.
                ret = unchecked((ret << 8) | buffer[startIndex + i]);
            }
            return ret;
        }
    }
}
