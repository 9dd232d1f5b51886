// A Huffman code of Inflater.Reader: its code bits and its length
internal struct HuffmanCode
{
    /// <summary>
    /// Right-aligned code bits; only the low length bits count, read most significant first.
    /// </summary>
    internal int bits;
    /// <summary>
    /// Zero length means the symbol has no code and gets no leaf.
    /// </summary>
    internal int length;
}
