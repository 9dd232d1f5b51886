using System;
using System.Linq;
using System.IO;
class d
{
    private int[] items;
    private int count;
    public int yw
    {
        get
        {
            return count;
        }
    }
    [System.Runtime.CompilerServices.IndexerName("yx")]
    public int this[int index]
    {
        get
        {
            return this.items[index];
        }
    }
    public d()
    {
        items = new int[16];
    }
    public int a(int value)
    {
        if (count == items.Length)
        {
            int[] a = new int[count * 2];
            Array.Copy(items, 0, a, 0, count);
            items = a;
        }
        items[count] = value;
        return count++;
    }
    public int[] b()
    {
        int[] a = new int[count];
        Array.Copy(items, 0, a, 0, count);
        return a;
    }
}
internal sealed class f
{
    internal bool a;
    internal ushort b;
    internal f c;
    internal f d;
    public f()
    {
    }
}
internal sealed class g
{
    internal f a;
    internal f b;
    public g()
    {
    }
}
internal sealed class h
{
    public sealed class ui
    {
        private h.BitReader input;
        private g trees;
        private HistoryWindow history = new HistoryWindow(32769);
        private bool lastBlock;
        private int blockType = -1, copyDistance = -1;
        private int storedLength;
        private long blockStart, blockDataStart;
        private bool finished;
        private int copyLength;
        private bool endOfBlock;
        public ui(Stream source)
        {
            this.input = new BitReader(source);
        }
        public int a(byte[] buffer, int offset, int count)
        {
            if (count == 0 || finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                while (blockType < 0 && !finished)
                {
                    finished = !this.ReadBlockHeader();
                }
                if (finished)
                {
                    break;
                }
                int read = this.ReadBlockData(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    blockType = -1;
                }
                else
                {
                    total += read;
                }
            }
            return total;
        }
        private bool ReadBlockHeader()
        {
            if (lastBlock)
            {
                return false;
            }
            blockStart = input.position;
            lastBlock = input.ReadBits(1) > 0;
            blockType = input.ReadBits(3);
            if (blockType == 2)
            {
                input.AlignToByte();
                storedLength = input.ReadBits(16) ^ 63041;
                trees = null;
                endOfBlock = true;
            }
            else if (blockType == 1)
            {
                storedLength = 0;
                trees = c.xs;
                endOfBlock = false;
            }
            else if (blockType == 6)
            {
                e[] literalCodes;
                e[] distanceCodes;
                ReadDynamicTables(input, out literalCodes, out distanceCodes);
                storedLength = 0;
                trees = c.m(literalCodes, distanceCodes);
                endOfBlock = false;
            }
            blockDataStart = input.position;
            return true;
        }
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (blockType == 2)
            {
                if (storedLength > 0)
                {
                    int length = Math.Min(count, storedLength);
                    input.ReadBytes(buffer, offset, length);
                    history.Append(buffer, offset, length);
                    offset += length;
                    count -= length;
                    storedLength -= length;
                }
            }
            else if (!endOfBlock)
            {
                if (copyLength > 0)
                {
                    this.CopyMatch(buffer, ref offset, ref count);
                }
                while (count > 0)
                {
                    int symbol = DecodeSymbol(input, trees.a);
                    endOfBlock = (symbol == 256);
                    if (endOfBlock)
                    {
                        break;
                    }
                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        history.Append((byte)symbol);
                        count--;
                    }
                    else if (symbol <= 285)
                    {
                        int length = ReadLength(input, symbol);
                        int distance = ReadDistance(input, trees.b);
                        this.copyDistance = distance;
                        this.copyLength = length;
                        this.CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }
            this.blockDataStart = this.input.position;
            return offset - start;
        }
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = System.Math.Min(this.copyLength, count);
            byte[] chunk = this.history.Read(this.copyDistance, System.Math.Min(length, this.copyDistance));
            count -= length;
            this.copyLength -= length;
            while (length > chunk.Length)
            {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset += chunk.Length;
                length -= chunk.Length;
                this.history.Append(chunk, 0, chunk.Length);
            }
            Array.Copy(chunk, 0, buffer, offset, length);
            offset += length;
            this.history.Append(chunk, 0, length);
        }
        public bool e(int count)
        {
            byte[] array = new byte[1024];
            while (count > 0)
            {
                int num;
                if ((num = this.a(array, 0, System.Math.Min(1024, count))) <= 0)
                {
                    break;
                }
                count -= num;
            }
            return count <= 0;
        }
        public void f()
        {
            byte[] array = new byte[1024];
            while (this.a(array, 0, 1024) > 0)
            {
            }
        }
        private static int DecodeSymbol(h.BitReader reader, f node)
        {
            while (node != null && !node.a)
            {
                node = reader.ReadBits(1) > 0 ? node.d : node.c;
            }
            return node.b;
        }
        private static int ReadLength(h.BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            c.p(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }
        private static int ReadDistance(h.BitReader reader, f tree)
        {
            int code = DecodeSymbol(reader, tree);
            int distance = c.xv[code];
            int extraBits = c.h[code];
            if (extraBits > 0)
            {
                return distance + reader.ReadBits(extraBits);
            }
            return distance;
        }
        private void ReadDynamicTables(h.BitReader reader, out e[] literalCodes, out e[] distanceCodes)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = c.d;
            int[] codeLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }
            f codeLengthTree = c.n(c.k(codeLengths));
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
            literalCodes = new e[literalCount];
            for (int j = 0; j < literalCount; j++)
            {
                literalCodes[j].b = lengths[j];
            }
            c.l(literalCodes);
            distanceCodes = new e[distanceCount];
            for (int k = 0; k < distanceCount; k++)
            {
                distanceCodes[k].b = lengths[k + literalCount];
            }
            c.l(distanceCodes);
        }
        private static int[] ReadCodeLengths(h.BitReader reader, f tree, int total)
        {
            int[] lengths = new int[total];
            int index = 0;
            while (index < total)
            {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[index] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = reader.ReadBits(2) + 3;
                    for (int i = 0; i < repeat; i++)
                    {
                        lengths[index + i] = lengths[index - 1];
                    }
                    index += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int zeros = reader.ReadBits(3) + 3;
                    index += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    index += zeros - 1;
                }
                index++;
            }
            return lengths;
        }
    }
    private sealed class BitReader
    {
        private uint bits;
        private int bitIndex;
        private int bitCount;
        private Stream stream;
        internal long position;
        internal BitReader(Stream source)
        {
            this.stream = source;
        }
        internal int ReadBits(int count)
        {
            this.position += (long)count;
            int needed = count - (this.bitCount - this.bitIndex);
            while (needed > 0)
            {
                this.bits |= checked((uint)this.stream.ReadByte()) << this.bitCount;
                this.bitCount += 8;
                needed -= 8;
            }
            int result = (int)(this.bits >> this.bitIndex) & ((1 << count) - 1);
            this.bitIndex += count;
            if (this.bitCount == this.bitIndex)
            {
                this.bitCount = (this.bitIndex = 0);
                this.bits = 0u;
            }
            else if (this.bitIndex >= 8)
            {
                this.bits >>= this.bitIndex;
                this.bitCount -= this.bitIndex;
                this.bitIndex = 0;
            }
            return result;
        }
        internal void AlignToByte()
        {
            if (this.bitCount != this.bitIndex)
            {
                this.position += (long)(this.bitCount - this.bitIndex);
            }
            this.bitCount = (this.bitIndex = 0);
            this.bits = 0u;
        }
        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            int num = this.stream.Read(buffer, offset, count);
            int read = num;
            while (read > 0 && num < count)
            {
                read = this.stream.Read(buffer, offset + num, count - num);
                num += read;
            }
            this.position += (long)(num << 3);
        }
    }
    private sealed class HistoryWindow
    {
        private byte[] buffer;
        private int position;
        internal int size;
        internal long total;
        internal HistoryWindow(int capacity)
        {
            this.size = capacity;
            this.buffer = new byte[capacity];
        }
        internal void Append(byte value)
        {
            this.buffer[this.position++] = value;
            if (this.position >= this.size)
            {
                this.position = 0;
            }
            this.total += 1L;
        }
        internal void Append(byte[] source, int offset, int count)
        {
            this.total += (long)count;
            if (count < this.size)
            {
                if (this.position + count > this.size)
                {
                    int num = this.size - this.position;
                    Array.Copy(source, offset, this.buffer, this.position, num);
                    int num2 = this.position + count - this.size;
                    Array.Copy(source, offset + num, this.buffer, 0, num2);
                    this.position = num2;
                    return;
                }
                Array.Copy(source, offset, this.buffer, this.position, count);
                this.position += count;
                if (this.position == this.size)
                {
                    this.position = 0;
                }
            }
            else
            {
                Array.Copy(source, offset + count - this.size, this.buffer, 0, this.size);
                this.position = 0;
            }
        }
        internal byte[] Read(int distance, int count)
        {
            byte[] array = new byte[count];
            if (this.position >= distance)
            {
                Array.Copy(this.buffer, this.position - distance, array, 0, count);
            }
            else
            {
                int num = distance - this.position;
                if (num < count)
                {
                    Array.Copy(this.buffer, this.size - num, array, 0, num);
                    Array.Copy(this.buffer, 0, array, num, count - num);
                }
                else
                {
                    Array.Copy(this.buffer, this.size - num, array, 0, count);
                }
            }
            return array;
        }
    }
    public static void a(Stream input, Stream output)
    {
        byte[] array = new byte[4096];
        h.ui inflater = new h.ui(input);
        int num;
        while ((num = inflater.a(array, 0, array.Length)) > 0)
        {
            output.Write(array, 0, num);
        }
    }
    internal static int b(int od)
    {
        switch (od)
        {
            case 39:
                return 4;
            case 40:
                return 7;
            case 41:
                return 2;
            case 42:
                return 1;
            case 44:
                return 15;
            case 45:
                return 5;
            case 47:
                return 6;
            case 49:
                return 0;
            case 51:
                return 3;
            case 57:
                return 12;
            default:
                return -1;
        }
    }
}
