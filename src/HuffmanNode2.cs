internal sealed class HuffmanNode2 {
    internal bool IsLeaf;
    internal ushort Symbol;
    internal HuffmanNode2 Zero;
    internal HuffmanNode2 One;
}
