internal sealed class HuffmanTrees2 {
    internal HuffmanNode2 LiteralTree;
    internal HuffmanNode2 DistanceTree;
}
