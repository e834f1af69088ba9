/*
 * Converts primitive values to and from byte arrays in the byte order chosen by a subclass. Every
 * overload except GetBytes(bool) widens its value to a long, with floats and doubles turned into
 * their IEEE bit patterns. It passes that long and a byte count to the two abstract hooks:
 * CopyBytesImpl writes the bytes and FromBytes reads them back. Reads and the CopyBytes writes
 * pass CheckRange before reaching a hook. Little and Big each hand out one shared instance made by
 * the static field initializers.
 */
using System;

namespace ObreVik.IO
{
    /// <summary>
    /// BitConverter with a chosen byte order: the subclasses say how bytes are laid out, this class
    /// does the conversions on top of that.
    /// </summary>
    public abstract class EndianBitConverter
    {
        #region Instances
        private static readonly LittleEndianBitConverter s_Little = new LittleEndianBitConverter();
        private static readonly BigEndianBitConverter s_Big = new BigEndianBitConverter();

        public static LittleEndianBitConverter Little
        {
            get { return s_Little; }
        }

        public static BigEndianBitConverter Big
        {
            get { return s_Big; }
        }
        #endregion

        #region Byte order
        public abstract bool IsLittleEndian();

        public abstract Endianness Endianness { get; }

        /// <summary>
        /// Writes the low aBytes bytes of aValue into aBuffer at aIndex in this byte order.
        /// </summary>
        protected abstract void CopyBytesImpl(long aValue, int aBytes, byte[] aBuffer, int aIndex);

        /// <summary>
        /// Reads aBytesToConvert bytes of aBuffer from aStartIndex in this byte order.
        /// </summary>
        protected abstract long FromBytes(byte[] aBuffer, int aStartIndex, int aBytesToConvert);
        #endregion

        #region To bytes
        /// <summary>
        /// Allocates exactly aBytes bytes and writes from index 0, so the hook can never run past
        /// the end and no range check is needed here.
        /// </summary>
        private byte[] GetBytes(long aValue, int aBytes)
        {
            byte[] lBuffer = new byte[aBytes];
            CopyBytesImpl(aValue, aBytes, lBuffer, 0);
            return lBuffer;
        }

        public byte[] GetBytes(bool aValue) { return new byte[] { aValue ? (byte)1 : (byte)0 }; }
        /// <summary>
        /// A char is passed as its UTF-16 code unit, so 'A' becomes the value 0x41 spread over two
        /// bytes.
        /// </summary>
        public byte[] GetBytes(char aValue) { return GetBytes(aValue, 2); }
        public byte[] GetBytes(short aValue) { return GetBytes(aValue, 2); }
        public byte[] GetBytes(ushort aValue) { return GetBytes(aValue, 2); }
        public byte[] GetBytes(int aValue) { return GetBytes(aValue, 4); }
        public byte[] GetBytes(uint aValue) { return GetBytes(aValue, 4); }
        public byte[] GetBytes(long aValue) { return GetBytes(aValue, 8); }
        /// <summary>
        /// Reinterprets the bits without changing them, so ulong.MaxValue becomes -1, whose eight
        /// bytes are all 0xFF.
        /// </summary>
        public byte[] GetBytes(ulong aValue) { return GetBytes(unchecked((long)aValue), 8); }
        /// <summary>
        /// Both BitConverter calls use the machine's own order, so the int holds the float's IEEE
        /// bit pattern on any platform: 1.0f gives 0x3F800000, and only CopyBytesImpl applies the
        /// chosen order.
        /// </summary>
        public byte[] GetBytes(float aValue) { return GetBytes(BitConverter.ToInt32(BitConverter.GetBytes(aValue), 0), 4); }
        public byte[] GetBytes(double aValue) { return GetBytes(BitConverter.DoubleToInt64Bits(aValue), 8); }

        /// <summary>
        /// Writes aValue into aBuffer at aIndex instead of allocating an array.
        /// </summary>
        public void CopyBytes(int aValue, byte[] aBuffer, int aIndex) { CheckRange(aBuffer, aIndex, 4); CopyBytesImpl(aValue, 4, aBuffer, aIndex); }
        public void CopyBytes(long aValue, byte[] aBuffer, int aIndex) { CheckRange(aBuffer, aIndex, 8); CopyBytesImpl(aValue, 8, aBuffer, aIndex); }
        #endregion

        #region From bytes
        /// <summary>
        /// This is the single read path for every To method: it checks bounds, then hands off to
        /// the subclass's FromBytes.
        /// </summary>
        private long Read(byte[] aBuffer, int aStartIndex, int aBytes)
        {
            CheckRange(aBuffer, aStartIndex, aBytes);
            return FromBytes(aBuffer, aStartIndex, aBytes);
        }

        /// <summary>
        /// Any non-zero byte reads as true.
        /// </summary>
        public bool ToBoolean(byte[] aValue, int aStartIndex) { return Read(aValue, aStartIndex, 1) != 0; }
        /// <summary>
        /// The narrowing casts keep only the low bytes, so two 0xFF bytes give -1 as a short and
        /// 65535 as a ushort. This holds however FromBytes fills the higher bits, and unchecked
        /// keeps the cast from throwing.
        /// </summary>
        public char ToChar(byte[] aValue, int aStartIndex) { return unchecked((char)Read(aValue, aStartIndex, 2)); }
        public short ToInt16(byte[] aValue, int aStartIndex) { return unchecked((short)Read(aValue, aStartIndex, 2)); }
        public ushort ToUInt16(byte[] aValue, int aStartIndex) { return unchecked((ushort)Read(aValue, aStartIndex, 2)); }
        public int ToInt32(byte[] aValue, int aStartIndex) { return unchecked((int)Read(aValue, aStartIndex, 4)); }
        public uint ToUInt32(byte[] aValue, int aStartIndex) { return unchecked((uint)Read(aValue, aStartIndex, 4)); }
        public long ToInt64(byte[] aValue, int aStartIndex) { return Read(aValue, aStartIndex, 8); }
        public ulong ToUInt64(byte[] aValue, int aStartIndex) { return unchecked((ulong)Read(aValue, aStartIndex, 8)); }
        /// <summary>
        /// Reverses GetBytes(float): the int read in the chosen order is returned to machine order,
        /// and its bits are reinterpreted as a float.
        /// </summary>
        public float ToSingle(byte[] aValue, int aStartIndex) { return BitConverter.ToSingle(BitConverter.GetBytes(ToInt32(aValue, aStartIndex)), 0); }
        public double ToDouble(byte[] aValue, int aStartIndex) { return BitConverter.Int64BitsToDouble(ToInt64(aValue, aStartIndex)); }
        #endregion

        private static void CheckRange(byte[] aBuffer, int aIndex, int aBytes)
        {
            if (aBuffer == null)
            {
                throw new ArgumentNullException("aBuffer");
            }
            // Written as a subtraction so that a large aIndex cannot overflow. For a 6-byte buffer
            // and 4 bytes, index 2 passes (bytes 2 to 5) and index 3 throws. When the buffer is
            // shorter than aBytes, every index throws.
            if (aIndex < 0 || aIndex > aBuffer.Length - aBytes)
            {
                throw new ArgumentOutOfRangeException("aIndex");
            }
        }
    }
}
