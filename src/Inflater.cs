/*
 * Decompresses a DEFLATE-style stream of Huffman-coded literals and back-references from a Stream.
 * Reader.Read reads block headers and block data only as the caller asks for bytes. It keeps
 * unfinished work between calls, such as remaining stored bytes or part of a match, so any buffer
 * size works. BitReader hands out bits least-significant first and counts consumed bits.
 * HistoryWindow keeps recent output so back-references can be resolved, including across Read
 * calls. Inflate drives a Reader to copy a whole decoded stream into another Stream.
 */
using System;
using System.Linq;
using System.IO;
/// <summary>
/// Growable int list that starts with 16 slots and doubles its array when full; Add returns the
/// index the value was stored at.
/// </summary>
class IntList
{
    private int[] items;
    private int count;
    public int Count
    {
        get
        {
            return count;
        }
    }
    public int this[int index]
    {
        get
        {
            return this.items[index];
        }
    }
    public IntList()
    {
        items = new int[16];
    }
    public int Add(int value)
    {
        if (count == items.Length)
        {
            int[] grown = new int[count * 2];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
        items[count] = value;
        return count++;
    }
    /// <summary>
    /// Returns a new array trimmed to Count, so later Adds do not change it.
    /// </summary>
    public int[] ToArray()
    {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
/// <summary>
/// Node of a binary decoding tree: an inner node picks its zero or one child by the next input bit,
/// and a leaf carries the decoded symbol.
/// </summary>
internal sealed class HuffmanNode
{
    internal bool isLeaf;
    internal ushort symbol;
    internal HuffmanNode zero;
    internal HuffmanNode one;
    public HuffmanNode()
    {
    }
}
/// <summary>
/// Decoding trees for one block: literal/length symbols and distance codes.
/// </summary>
internal sealed class HuffmanTrees
{
    internal HuffmanNode literals;
    internal HuffmanNode distances;
    public HuffmanTrees()
    {
    }
}
internal sealed class Inflater
{
    public sealed class Reader
    {
        private Inflater.BitReader input;
        private HuffmanTrees trees;
        /// <summary>
        /// Ring buffer of recent output, read by CopyMatch to resolve back-references.
        /// </summary>
        private HistoryWindow history = new HistoryWindow(32769);
        private bool lastBlock;
        /// <summary>
        /// blockType -1 means no block is open, so the next Read must parse a header first.
        /// </summary>
        private int blockType = -1, copyDistance = -1;
        private int storedLength;
        private long blockStart, blockDataStart;
        private bool finished;
        /// <summary>
        /// Bytes of the current match still owed because the caller's buffer filled before the
        /// match was done.
        /// </summary>
        private int copyLength;
        /// <summary>
        /// Set when symbol 256 is decoded; stored blocks set it at the start so the Huffman branch
        /// of ReadBlockData is skipped.
        /// </summary>
        private bool endOfBlock;
        public Reader(Stream source)
        {
            this.input = new BitReader(source);
        }
        public int Read(byte[] buffer, int offset, int count)
        {
            // A zero count or a finished stream returns 0 without touching the input.
            if (count == 0 || finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only after the block flagged last has been
                // consumed, which marks the stream finished.
                while (blockType < 0 && !finished)
                {
                    finished = !this.ReadBlockHeader();
                }
                if (finished)
                {
                    break;
                }
                int read = this.ReadBlockData(buffer, offset + total, count - total);
                // ReadBlockData returns 0 only once the open block has nothing left, so resetting
                // blockType forces a new header on the next pass; a block ending after 300 bytes
                // returns 300, then 0 on the following call.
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
            // One flag bit, then three type bits: 2 is stored, 1 uses the fixed trees, 6 reads
            // dynamic trees.
            lastBlock = input.ReadBits(1) > 0;
            blockType = input.ReadBits(3);
            if (blockType == 2)
            {
                input.AlignToByte();
                // After aligning, these 16 bits use up exactly two whole bytes and leave the bit
                // buffer empty, so ReadBytes can then take stored data straight from the stream.
                storedLength = input.ReadBits(16) ^ 63041;
                trees = null;
                endOfBlock = true;
            }
            else if (blockType == 1)
            {
                storedLength = 0;
                trees = InflaterTables.fixedTrees;
                endOfBlock = false;
            }
            else if (blockType == 6)
            {
                HuffmanCode[] literalCodes;
                HuffmanCode[] distanceCodes;
                ReadDynamicTables(input, out literalCodes, out distanceCodes);
                storedLength = 0;
                trees = InflaterTables.BuildTrees(literalCodes, distanceCodes);
                endOfBlock = false;
            }
            blockDataStart = input.position;
            return true;
        }
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            // start is kept so the return value is the number of bytes written, whichever branch
            // ran.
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
                // A match cut short by a full buffer in the previous call is finished before any
                // new symbol is decoded.
                if (copyLength > 0)
                {
                    this.CopyMatch(buffer, ref offset, ref count);
                }
                while (count > 0)
                {
                    // 256 ends the block, 0-255 are literal bytes, and 257-285 are length codes
                    // followed by a distance code.
                    int symbol = DecodeSymbol(input, trees.literals);
                    endOfBlock = (symbol == 256);
                    if (endOfBlock)
                    {
                        // endOfBlock stays set, so the next call writes nothing and returns 0,
                        // which makes Read fetch the next header.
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
                        int distance = ReadDistance(input, trees.distances);
                        // Length and distance are kept in fields because CopyMatch may deliver
                        // only part of the match now.
                        this.copyDistance = distance;
                        this.copyLength = length;
                        this.CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }
            this.blockDataStart = this.input.position;
            return offset - start;
        }
        /// <summary>
        /// Copies min(copyLength, count) bytes and lowers the caller's offset and count through
        /// ref. When the distance is shorter than the length, history holds only distance bytes of
        /// the pattern, so that chunk is repeated: after "ab", distance 2 and length 5 give "ab",
        /// "ab" and then "a", which is "ababa". Each piece goes into history, so a leftover
        /// copyLength continues the same pattern on the next call.
        /// </summary>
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
        /// <summary>
        /// Discards up to count decoded bytes through Read in 1024-byte pieces; returns true only
        /// if all were skipped before the stream ended.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] array = new byte[1024];
            while (count > 0)
            {
                int read;
                if ((read = this.Read(array, 0, System.Math.Min(1024, count))) <= 0)
                {
                    break;
                }
                count -= read;
            }
            return count <= 0;
        }
        /// <summary>
        /// Reads and discards output until Read returns 0.
        /// </summary>
        public void SkipToEnd()
        {
            byte[] array = new byte[1024];
            while (this.Read(array, 0, 1024) > 0)
            {
            }
        }
        /// <summary>
        /// Follows the one child on a 1 bit and the zero child on a 0 bit until it reaches a leaf;
        /// a path that reaches a null child makes node.symbol throw NullReferenceException.
        /// </summary>
        private static int DecodeSymbol(Inflater.BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.isLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.one : node.zero;
            }
            return node.symbol;
        }
        /// <summary>
        /// Base length and extra-bit count come from InflaterTables.LookUpLength; the extra bits,
        /// read as an unsigned number, are added to the base.
        /// </summary>
        private static int ReadLength(Inflater.BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            InflaterTables.LookUpLength(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }
        /// <summary>
        /// Same scheme as ReadLength, indexed by the decoded distance code into distanceBase and
        /// distanceExtra.
        /// </summary>
        private static int ReadDistance(Inflater.BitReader reader, HuffmanNode tree)
        {
            int code = DecodeSymbol(reader, tree);
            int distance = InflaterTables.distanceBase[code];
            int extraBits = InflaterTables.distanceExtra[code];
            if (extraBits > 0)
            {
                return distance + reader.ReadBits(extraBits);
            }
            return distance;
        }
        private void ReadDynamicTables(Inflater.BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
        {
            // Header counts: 257-288 literal/length lengths, 1-32 distance lengths and 4-19
            // code-length lengths.
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = InflaterTables.codeLengthOrder;
            int[] codeLengths = new int[19];
            // Code-length lengths arrive in codeLengthOrder at 3 bits each (0-7); entries not sent
            // stay 0 and get no code.
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }
            HuffmanNode codeLengthTree = InflaterTables.BuildTree(InflaterTables.CodesFromLengths(codeLengths));
            // Both sets are read as one sequence, so a repeat run may cross from literal lengths
            // into distance lengths; the result is split at literalCount.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
            literalCodes = new HuffmanCode[literalCount];
            for (int j = 0; j < literalCount; j++)
            {
                literalCodes[j].length = lengths[j];
            }
            InflaterTables.AssignCanonicalCodes(literalCodes);
            distanceCodes = new HuffmanCode[distanceCount];
            for (int k = 0; k < distanceCount; k++)
            {
                distanceCodes[k].length = lengths[k + literalCount];
            }
            InflaterTables.AssignCanonicalCodes(distanceCodes);
        }
        /// <summary>
        /// Symbols 0-15 are lengths; 16 repeats the previous length 3-6 times; 17 and 18 leave 3-10
        /// and 11-138 entries at the array default of 0. At index 10, symbol 17 with extra bits 2
        /// gives 5 zeros, so index ends at 15 and entries 10-14 stay 0.
        /// </summary>
        private static int[] ReadCodeLengths(Inflater.BitReader reader, HuffmanNode tree, int total)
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
                        // A 16 at index 0 reads lengths[-1], and a run past total writes beyond
                        // the array; both throw IndexOutOfRangeException.
                        lengths[index + i] = lengths[index - 1];
                    }
                    // Minus one because the shared index++ below also advances past the run.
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
    /// <summary>
    /// Reads bits least-significant first from stream bytes; position counts consumed bits, not
    /// bytes.
    /// </summary>
    private sealed class BitReader
    {
        /// <summary>
        /// bits holds bitCount loaded bits, of which those below bitIndex are already consumed.
        /// </summary>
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
            this.position += count;
            // needed is how many bits are wanted beyond those buffered; whole bytes are loaded
            // above the existing bits.
            int needed = count - (this.bitCount - this.bitIndex);
            while (needed > 0)
            {
                // At end of stream ReadByte returns -1, and the checked cast to uint throws
                // OverflowException.
                this.bits |= checked((uint)this.stream.ReadByte()) << this.bitCount;
                this.bitCount += 8;
                needed -= 8;
            }
            int result = (int)(this.bits >> this.bitIndex) & ((1 << count) - 1);
            this.bitIndex += count;
            // A fully used buffer is reset; otherwise, once a whole byte is used, consumed bits
            // are shifted out. Entry state then has fewer than 8 unread bits and bitIndex below 8,
            // so a 16-bit read fills at most 30 bits of the uint.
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
        /// <summary>
        /// Drops the fewer than 8 unread bits of a partly used byte and counts them in position, so
        /// the next read starts on a byte boundary.
        /// </summary>
        internal void AlignToByte()
        {
            if (this.bitCount != this.bitIndex)
            {
                this.position += this.bitCount - this.bitIndex;
            }
            this.bitCount = (this.bitIndex = 0);
            this.bits = 0u;
        }
        /// <summary>
        /// Reads straight from the stream and bypasses the bit buffer, so the buffer must be empty
        /// first. It repeats Read until count bytes arrive or Read returns 0, and adds 8 bits to
        /// position per byte.
        /// </summary>
        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            int total = this.stream.Read(buffer, offset, count);
            int read = total;
            while (read > 0 && total < count)
            {
                read = this.stream.Read(buffer, offset + total, count - total);
                total += read;
            }
            this.position += total << 3;
        }
    }
    /// <summary>
    /// Ring buffer: position is the next write index and total counts every byte ever appended.
    /// </summary>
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
            this.total += count;
            if (count < this.size)
            {
                // Splits a write around the wrap: with size 10, position 8 and count 5, 2 bytes go
                // to 8-9, 3 to 0-2, and position becomes 3.
                if (this.position + count > this.size)
                {
                    int firstPart = this.size - this.position;
                    Array.Copy(source, offset, this.buffer, this.position, firstPart);
                    int secondPart = this.position + count - this.size;
                    Array.Copy(source, offset + firstPart, this.buffer, 0, secondPart);
                    this.position = secondPart;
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
                // Only the last size bytes can survive, so they are written from the start and
                // position is set to 0.
                Array.Copy(source, offset + count - this.size, this.buffer, 0, this.size);
                this.position = 0;
            }
        }
        /// <summary>
        /// Returns count bytes starting distance bytes before position, unwrapping the ring. With
        /// size 10, position 3, distance 5 and count 4, wrapped is 2, so buffer[8..9] then
        /// buffer[0..1] are copied. CopyMatch keeps count at or below distance.
        /// </summary>
        internal byte[] Read(int distance, int count)
        {
            byte[] array = new byte[count];
            if (this.position >= distance)
            {
                Array.Copy(this.buffer, this.position - distance, array, 0, count);
            }
            else
            {
                int wrapped = distance - this.position;
                if (wrapped < count)
                {
                    Array.Copy(this.buffer, this.size - wrapped, array, 0, wrapped);
                    Array.Copy(this.buffer, 0, array, wrapped, count - wrapped);
                }
                else
                {
                    Array.Copy(this.buffer, this.size - wrapped, array, 0, count);
                }
            }
            return array;
        }
    }
    /// <summary>
    /// Copies decoded data in 4096-byte pieces until Read returns 0; neither stream is flushed or
    /// closed here.
    /// </summary>
    public static void Inflate(Stream input, Stream output)
    {
        byte[] array = new byte[4096];
        Inflater.Reader inflater = new Inflater.Reader(input);
        int read;
        while ((read = inflater.Read(array, 0, array.Length)) > 0)
        {
            output.Write(array, 0, read);
        }
    }
    /// <summary>
    /// Maps ten specific input values to distinct results between 0 and 15; any other input gives
    /// -1.
    /// </summary>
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
