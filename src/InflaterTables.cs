using System;

// Tables and Huffman code construction for Inflater.Reader (RFC 1951 codes and tables)
internal static class InflaterTables
{
    // Distance code bases and extra bits (codes 0 to 29)
    internal static readonly int[] distanceBase = new int[] { 1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577 };
    /// <summary>
    /// Code 29 gives 24577 plus 13 extra bits, so distances reach up to 32768.
    /// </summary>
    internal static readonly int[] distanceExtra = new int[] { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13 };

    // Order in which the code length code lengths are stored
    internal static readonly int[] codeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    // Length code bases and extra bits (codes 257 to 285)
    private static readonly int[] lengthBase = new int[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258 };
    /// <summary>
    /// Codes 284 and 285 both reach 258: 227 plus 5 bits, or 258 with no extra bits.
    /// </summary>
    private static readonly int[] lengthExtra = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0 };

    // The trees of a fixed-Huffman block
    internal static readonly HuffmanTrees fixedTrees = BuildTrees(CodesFromLengths(FixedLiteralLengths()), CodesFromLengths(new int[] { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5 }));

    private static int[] FixedLiteralLengths()
    {
        int[] lengths = new int[288];
        for (int i = 0; i < lengths.Length; i++)
        {
            // Literals 0 to 143 take 8 bits, 144 to 255 take 9, 256 to 279 take 7, and 280 to 287
            // take 8.
            lengths[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        }
        return lengths;
    }

    internal static HuffmanTrees BuildTrees(HuffmanCode[] literalCodes, HuffmanCode[] distanceCodes)
    {
        return new HuffmanTrees { literals = BuildTree(literalCodes), distances = BuildTree(distanceCodes) };
    }

    /// <summary>
    /// symbol must be 257 to 285; anything else throws IndexOutOfRangeException.
    /// </summary>
    internal static void LookUpLength(int symbol, out int baseLength, out int extraBits)
    {
        baseLength = lengthBase[symbol - 257];
        extraBits = lengthExtra[symbol - 257];
    }

    // Wraps code lengths into codes with their canonical code bits
    internal static HuffmanCode[] CodesFromLengths(int[] codeLengths)
    {
        HuffmanCode[] codes = new HuffmanCode[codeLengths.Length];
        for (int i = 0; i < codes.Length; i++)
        {
            codes[i].length = codeLengths[i];
        }
        AssignCanonicalCodes(codes);
        return codes;
    }

    // Assigns the canonical Huffman code of each length into its bits (RFC 1951, 3.2.2)
    internal static void AssignCanonicalCodes(HuffmanCode[] codes)
    {
        int maxLength = 0;
        foreach (HuffmanCode code in codes)
        {
            maxLength = Math.Max(maxLength, code.length);
        }
        int[] count = new int[maxLength + 1];
        foreach (HuffmanCode code in codes)
        {
            count[code.length]++;
        }
        // Unused symbols of length 0 must not shift the first codes.
        count[0] = 0;
        int[] next = new int[maxLength + 1];
        int value = 0;
        for (int bits = 1; bits <= maxLength; bits++)
        {
            // Lengths {2,1,3,3} give next[1]=0, next[2]=2, next[3]=6, so the codes are 10, 0, 110
            // and 111. Equal lengths get consecutive codes in symbol order.
            value = (value + count[bits - 1]) << 1;
            next[bits] = value;
        }
        for (int i = 0; i < codes.Length; i++)
        {
            if (codes[i].length > 0)
            {
                codes[i].bits = next[codes[i].length]++;
            }
        }
    }

    // Builds the decoding tree: bit 0 leads to zero, bit 1 to one, most significant bit first
    internal static HuffmanNode BuildTree(HuffmanCode[] codes)
    {
        HuffmanNode root = new HuffmanNode();
        for (int i = 0; i < codes.Length; i++)
        {
            HuffmanNode node = root;
            for (int bit = codes[i].length - 1; bit >= 0; bit--)
            {
                if (((codes[i].bits >> bit) & 1) > 0)
                {
                    node = node.one ?? (node.one = new HuffmanNode());
                }
                else
                {
                    node = node.zero ?? (node.zero = new HuffmanNode());
                }
            }
            // A zero-length code never left the root, so it adds no leaf.
            if (codes[i].length > 0)
            {
                node.isLeaf = true;
                node.symbol = (ushort)i;
            }
        }
        return root;
    }
}
