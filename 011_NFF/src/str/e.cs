// A Huffman code of the inflater h.ui: code bits a, code length b
internal struct e
{
    internal int a;
    internal int b;
}
