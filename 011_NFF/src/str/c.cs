using System;

// Tables and Huffman code construction for the inflater h.ui (RFC 1951 codes and tables)
internal static class c
{
    // Distance code bases and extra bits (codes 0 to 29)
    internal static readonly int[] xv = new int[] { 1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577 };
    internal static readonly int[] h = new int[] { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13 };

    // Order in which the code length code lengths are stored
    internal static readonly int[] d = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    // Length code bases and extra bits (codes 257 to 285)
    private static readonly int[] lengthBase = new int[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258 };
    private static readonly int[] lengthExtra = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0 };

    // The trees of a fixed-Huffman block
    internal static readonly g xs = m(k(FixedLiteralLengths()), k(new int[] { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5 }));

    private static int[] FixedLiteralLengths()
    {
        int[] lengths = new int[288];
        for (int i = 0; i < lengths.Length; i++)
        {
            lengths[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        }
        return lengths;
    }

    internal static g m(e[] literalCodes, e[] distanceCodes)
    {
        return new g { a = n(literalCodes), b = n(distanceCodes) };
    }

    internal static void p(int symbol, out int baseLength, out int extraBits)
    {
        baseLength = lengthBase[symbol - 257];
        extraBits = lengthExtra[symbol - 257];
    }

    // Wraps code lengths into codes with their canonical code bits
    internal static e[] k(int[] codeLengths)
    {
        e[] codes = new e[codeLengths.Length];
        for (int i = 0; i < codes.Length; i++)
        {
            codes[i].b = codeLengths[i];
        }
        l(codes);
        return codes;
    }

    // Assigns the canonical Huffman code of each length b into a (RFC 1951, 3.2.2)
    internal static void l(e[] codes)
    {
        int maxLength = 0;
        foreach (e code in codes)
        {
            maxLength = Math.Max(maxLength, code.b);
        }
        int[] count = new int[maxLength + 1];
        foreach (e code in codes)
        {
            count[code.b]++;
        }
        count[0] = 0;
        int[] next = new int[maxLength + 1];
        int value = 0;
        for (int bits = 1; bits <= maxLength; bits++)
        {
            value = (value + count[bits - 1]) << 1;
            next[bits] = value;
        }
        for (int i = 0; i < codes.Length; i++)
        {
            if (codes[i].b > 0)
            {
                codes[i].a = next[codes[i].b]++;
            }
        }
    }

    // Builds the decoding tree: bit 0 leads to c, bit 1 to d, most significant bit first
    internal static f n(e[] codes)
    {
        f root = new f();
        for (int i = 0; i < codes.Length; i++)
        {
            f node = root;
            for (int bit = codes[i].b - 1; bit >= 0; bit--)
            {
                if (((codes[i].a >> bit) & 1) > 0)
                {
                    node = node.d ?? (node.d = new f());
                }
                else
                {
                    node = node.c ?? (node.c = new f());
                }
            }
            if (codes[i].b > 0)
            {
                node.a = true;
                node.b = (ushort)i;
            }
        }
        return root;
    }
}
