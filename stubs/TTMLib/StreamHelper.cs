// Stand-in for TTMLib (outside TIN library): StreamHelper, the little-endian binary stream helpers.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace TTMLib
{
    public static class StreamHelper
    {
        public static void WriteBytesToStream(this Stream stream, byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        public static void ReadBytesFromStream(this Stream stream, byte[] buffer, int offset, int count)
        {
            stream.ReadExactly(buffer, offset, count);
        }

        public static void WriteByteToStream(this Stream stream, byte value)
        {
            stream.WriteByte(value);
        }

        public static byte ReadByteFromStream(this Stream stream)
        {
            int value = stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)value;
        }

        public static void WriteWordToStream(this Stream stream, ushort value)
        {
            Write(stream, 2, b => BinaryPrimitives.WriteUInt16LittleEndian(b, value));
        }

        public static ushort ReadWordFromStream(this Stream stream)
        {
            return BinaryPrimitives.ReadUInt16LittleEndian(Read(stream, 2));
        }

        public static void WriteIntegerToStream(this Stream stream, int value)
        {
            Write(stream, 4, b => BinaryPrimitives.WriteInt32LittleEndian(b, value));
        }

        public static int ReadIntegerFromStream(this Stream stream)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(Read(stream, 4));
        }

        public static void WriteInt64ToStream(this Stream stream, long value)
        {
            Write(stream, 8, b => BinaryPrimitives.WriteInt64LittleEndian(b, value));
        }

        public static long ReadInt64FromStream(this Stream stream)
        {
            return BinaryPrimitives.ReadInt64LittleEndian(Read(stream, 8));
        }

        /// <summary>
        /// Writes a double; null is written as NaN.
        /// </summary>
        public static void WriteDoubleToStream(this Stream stream, double? value)
        {
            Write(stream, 8, b => BinaryPrimitives.WriteDoubleLittleEndian(b, value ?? double.NaN));
        }

        public static double? ReadDoubleFromStream(this Stream stream)
        {
            double value = BinaryPrimitives.ReadDoubleLittleEndian(Read(stream, 8));
            return double.IsNaN(value) ? (double?)null : value;
        }

        /// <summary>
        /// Writes a single; null is written as NaN.
        /// </summary>
        public static void WriteSingleToStream(this Stream stream, float? value)
        {
            Write(stream, 4, b => BinaryPrimitives.WriteSingleLittleEndian(b, value ?? float.NaN));
        }

        public static float? ReadSingleFromStream(this Stream stream)
        {
            float value = BinaryPrimitives.ReadSingleLittleEndian(Read(stream, 4));
            return float.IsNaN(value) ? (float?)null : value;
        }

        /// <summary>
        /// Writes a string as its length in characters followed by its UTF-16 characters.
        /// </summary>
        public static void WriteWideStringToStream(this Stream stream, string value)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(value ?? string.Empty);
            WriteIntegerToStream(stream, bytes.Length / 2);
            stream.Write(bytes, 0, bytes.Length);
        }

        public static string ReadWideStringFromStream(this Stream stream)
        {
            int length = ReadIntegerFromStream(stream);
            if (length < 0 || (long)length * 2 > stream.Length - stream.Position)
            {
                throw new InvalidDataException("Bad wide string length " + length);
            }
            return Encoding.Unicode.GetString(Read(stream, length * 2));
        }

        private static byte[] Read(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            stream.ReadExactly(buffer, 0, count);
            return buffer;
        }

        private static void Write(Stream stream, int count, Action<byte[]> fill)
        {
            byte[] buffer = new byte[count];
            fill(buffer);
            stream.Write(buffer, 0, count);
        }
    }
}
