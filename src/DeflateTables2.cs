/*
 * Builds the static tables a Deflate encoder and decoder work from: the base values and extra-bit
 * counts for length and distance symbols, and the fixed literal and distance codes, which the
 * static constructor turns into bit trees. BuildEntries gives canonical codes to a list of code
 * lengths, and BuildTrees turns those codes into binary trees that are walked from the most
 * significant code bit down. The encoding side maps a match length or distance to a symbol plus
 * extra bits, package-merge sorting turns symbol frequencies into lengths capped at a maximum, and
 * RunLengthEncode packs a run of lengths into code-length symbols 0 to 18. Nothing is changed
 * after the static constructor finishes.
 */
using System;

internal sealed class DeflateTables2 {
    /// <summary>
    /// Fixed tables set once in the static constructor: 288 literal/length codes, 32 five-bit
    /// distance codes, and the trees built from them.
    /// </summary>
    internal static HuffmanCode[] FixedLiteralEntries;
    internal static HuffmanCode[] FixedDistanceEntries;
    internal static HuffmanTrees2 FixedTrees;

    /// <summary>
    /// Order in which the lengths of code-length symbols 0 to 18 are listed, so index 0 holds the
    /// length for symbol 16.
    /// </summary>
    internal static readonly int[] CodeLengthOrder = new int[] {16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3
    , 13, 2, 14, 1, 15};

    /// <summary>
    /// Smallest match length for each length symbol, indexed by symbol minus 257; ascending, so it
    /// can be binary searched.
    /// </summary>
    internal static readonly int[] LengthBase = new int[29];

    internal static readonly int[] LengthExtraBits = new int[29];

    /// <summary>
    /// Smallest distance for each distance symbol 0 to 29; ascending, from 1 to 24577.
    /// </summary>
    internal static readonly int[] DistanceBase = new int[30];

    internal static readonly int[] DistanceExtraBits = new int[30];

    /// <summary>
    /// The assignments are not in index order, but every table entry is filled before FixedTrees is
    /// built at the end.
    /// </summary>
    static DeflateTables2() {
        LengthBase[0] = 3;
        LengthBase[1] = 4;
        LengthBase[2] = 5;
        LengthBase[3] = 6;
        LengthBase[4] = 7;
        LengthBase[5] = 8;
        LengthBase[6] = 9;
        LengthBase[7] = 10;
        // Symbols 0 to 7 and 28 keep 0 extra bits; 8 to 27 get one more bit every four symbols, so
        // 8–11 take 1 and 24–27 take 5.
        int extraBits = 0;
        for (int code = 8; code < 28; code++) {
            if (code % 4 == 0) {
                extraBits = extraBits + 1;
            }
            LengthExtraBits[code] = extraBits;
        }
        LengthBase[28] = 258;

        DistanceBase[16] = 257;
        DistanceBase[17] = 385;
        DistanceBase[12] = 65;
        DistanceBase[13] = 97;
        DistanceBase[4] = 5;
        DistanceBase[5] = 7;
        DistanceBase[14] = 129;
        DistanceBase[15] = 193;
        DistanceBase[28] = 16385;
        DistanceBase[29] = 24577;
        DistanceBase[0] = 1;
        DistanceBase[1] = 2;
        DistanceBase[22] = 2049;
        DistanceBase[23] = 3073;
        DistanceBase[20] = 1025;
        DistanceBase[21] = 1537;
        DistanceBase[18] = 513;
        DistanceBase[19] = 769;
        DistanceBase[8] = 17;
        DistanceBase[9] = 25;
        DistanceBase[6] = 9;
        DistanceBase[7] = 13;
        DistanceBase[2] = 3;
        DistanceBase[3] = 4;
        DistanceBase[10] = 33;
        DistanceBase[11] = 49;
        DistanceBase[24] = 4097;
        DistanceBase[25] = 6145;
        // Symbols 0 to 3 keep 0 extra bits; from 4, each pair adds a bit, so 4–5 take 1 and 28–29
        // take 13.
        extraBits = 0;
        for (int code = 4; code < 30; code++) {
            if (code % 2 == 0) {
                extraBits = extraBits + 1;
            }
            DistanceExtraBits[code] = extraBits;
        }
        DistanceBase[26] = 8193;
        DistanceBase[27] = 12289;
        LengthBase[8] = 11;
        LengthBase[9] = 13;
        LengthBase[10] = 15;
        LengthBase[11] = 17;
        LengthBase[12] = 19;
        LengthBase[13] = 23;
        LengthBase[14] = 27;
        LengthBase[15] = 31;
        LengthBase[16] = 35;
        LengthBase[17] = 43;
        LengthBase[18] = 51;
        LengthBase[19] = 59;
        LengthBase[20] = 67;
        LengthBase[21] = 83;
        LengthBase[22] = 99;
        LengthBase[23] = 115;
        LengthBase[24] = 131;
        LengthBase[25] = 163;
        LengthBase[26] = 195;
        LengthBase[27] = 227;
        FixedLiteralEntries = new HuffmanCode[288];
        FixedDistanceEntries = new HuffmanCode[32];
        // Literals 0–143 get 8-bit codes starting at 48, so literal 0 is code 48 and literal 143
        // is code 191.
        for (int symbol = 0; symbol <= 143; symbol++) {
            FixedLiteralEntries[symbol].Code = 48 + symbol;
            FixedLiteralEntries[symbol].Length = 8;
        }
        for (int symbol = 144; symbol <= 255; symbol++) {
            FixedLiteralEntries[symbol].Code = 400 + symbol - 144;
            FixedLiteralEntries[symbol].Length = 9;
        }
        // End-of-block and the first length symbols get the shortest codes here: 7 bits, values 0
        // to 23.
        for (int symbol = 256; symbol <= 279; symbol++) {
            FixedLiteralEntries[symbol].Code = symbol - 256;
            FixedLiteralEntries[symbol].Length = 7;
        }
        for (int symbol = 280; symbol <= 287; symbol++) {
            FixedLiteralEntries[symbol].Code = 192 + symbol - 280;
            FixedLiteralEntries[symbol].Length = 8;
        }
        for (int symbol = 0; symbol <= 31; symbol++) {
            FixedDistanceEntries[symbol].Code = symbol;
            FixedDistanceEntries[symbol].Length = 5;
        }
        FixedTrees = BuildTrees(FixedLiteralEntries, FixedDistanceEntries);
    }

    /// <summary>
    /// Walks the length of left, so right must be at least that long.
    /// </summary>
    internal static int DotProduct(int[] left, int[] right) {
        int sum = 0;
        for (int i = 0; i < left.Length; i++) {
            sum = sum + left[i] * right[i];
        }
        return sum;
    }

    /// <summary>
    /// Counts only Huffman code bits under the fixed codes; extra bits are not included. The count
    /// arrays must be no longer than 288 and 32 entries.
    /// </summary>
    internal static int ComputeBlockCost(int[] literalCounts, int[] distanceCounts) {
        int cost = 0;
        for (int i = 0; i < literalCounts.Length; i++) {
            cost = cost + literalCounts[i] * FixedLiteralEntries[i].Length;
        }
        for (int i = 0; i < distanceCounts.Length; i++) {
            cost = cost + distanceCounts[i] * FixedDistanceEntries[i].Length;
        }
        return cost;
    }

    /// <summary>
    /// The entries come back in the same order as the input lengths; a length of 0 leaves Code at
    /// 0.
    /// </summary>
    internal static HuffmanCode[] BuildEntries(int[] lengths) {
        HuffmanCode[] entries = new HuffmanCode[lengths.Length];
        for (int i = 0; i < lengths.Length; i++) {
            entries[i].Length = lengths[i];
        }
        AssignCanonicalCodes(entries);
        return entries;
    }

    /// <summary>
    /// Reads entries[0] first, so the array must not be empty.
    /// </summary>
    internal static void AssignCanonicalCodes(HuffmanCode[] entries) {
        int maxLength = entries[0].Length;
        for (int i = 1; i < entries.Length; i++) {
            if (maxLength < entries[i].Length) {
                maxLength = entries[i].Length;
            }
        }
        int[] lengthCounts = new int[maxLength + 1];

        for (int i = 0; i < entries.Length; i++) {
            lengthCounts[entries[i].Length] = lengthCounts[entries[i].Length] + 1;
        }
        int[] nextCodes = new int[maxLength + 1];

        int code = 0;
        // Unused symbols (length 0) must not move the first codes of the real lengths.
        lengthCounts[0] = 0;
        for (int bits = 1; bits <= maxLength; bits++) {
            // The first code of each length follows on from the codes of the length before, then
            // gains a bit. For lengths {2,1,3,3}: nextCodes[1]=0, [2]=2, [3]=6, so the symbols get
            // 10, 0, 110 and 111.
            code = (code + lengthCounts[bits - 1]) << 1;
            nextCodes[bits] = code;
        }
        // Codes of equal length are handed out in symbol order.
        for (int i = 0; i < entries.Length; i++) {
            int length = entries[i].Length;
            if (length == 0) {
                continue;
            }
            entries[i].Code = nextCodes[length];
            nextCodes[length] = nextCodes[length] + 1;
        }
    }

    internal static HuffmanTrees2 BuildTrees(HuffmanCode[] literalEntries, HuffmanCode[] distanceEntries) {
        HuffmanTrees2 trees = new HuffmanTrees2();
        trees.LiteralTree = BuildTree(literalEntries);
        trees.DistanceTree = BuildTree(distanceEntries);
        return trees;
    }

    /// <summary>
    /// Symbols with length 0 are dropped, and SymbolIndex keeps their position in the entries
    /// array.
    /// </summary>
    internal static HuffmanNode2 BuildTree(HuffmanCode[] entries) {
        SymbolRecord[] records = new SymbolRecord[entries.Length];
        int count = 0;
        for (int i = 0; i < entries.Length; i++) {
            if (entries[i].Length <= 0) {
                continue;
            }
            SymbolRecord record;
            record.Entry = entries[i];
            record.SymbolIndex = (ushort)i;
            records[count] = record;
            count++;
        }
        return BuildNode(records, count, 0, 0);
    }
    /// <summary>
    /// Each call covers the codes whose first depth bits equal prefix. A code whose whole length is
    /// used up and matches prefix makes this node a leaf.
    /// </summary>
    private static HuffmanNode2 BuildNode(SymbolRecord[] records, int count, int prefix, int depth) {
        SymbolRecord[] zeroRecords = new SymbolRecord[count];
        int zeroCount = 0;
        SymbolRecord[] oneRecords = new SymbolRecord[count];
        int oneCount = 0;
        HuffmanNode2 node = new HuffmanNode2();
        node.IsLeaf = false;
        for (int i = 0; i < count; i++) {
            SymbolRecord record = records[i];
            if (record.Entry.Length == depth && record.Entry.Code == prefix) {
                node.IsLeaf = true;
                node.Symbol = record.SymbolIndex;
                continue;
            }
            // Picks the code bit just after the prefix, counting from the most significant bit:
            // shifting right by Length-depth-1 and then masking with 1.
            if ((record.Entry.Code >> record.Entry.Length - depth - 1 & 1) != 0) {
                oneRecords[oneCount] = record;
                oneCount++;
            } else {
                zeroRecords[zeroCount] = record;
                zeroCount++;
            }
        }
        // A leaf returns without making children; the split lists are dropped.
        if (node.IsLeaf) {
            return node;
        }
        if (zeroCount > 0) {
            node.Zero = BuildNode(zeroRecords, zeroCount, prefix << 1, depth + 1);
        }
        if (oneCount > 0) {
            node.One = BuildNode(oneRecords, oneCount, prefix << 1 | 1, depth + 1);
        }
        return node;
    }

    /// <summary>
    /// symbol is a length symbol from 257 to 285.
    /// </summary>
    internal static void GetLengthCode(int symbol, out int baseLength, out int extraBits) {
        baseLength = LengthBase[symbol - 257];
        extraBits = LengthExtraBits[symbol - 257];
    }

    /// <summary>
    /// For a length missing from the table, ~found points at the next larger base, so minus one
    /// picks the base below. Length 20 gives index 12 (base 19), so it becomes code 269 with extra
    /// value 1 in 2 bits. Length 258 gives code 285 with no extra bits.
    /// </summary>
    internal static void EncodeLength(int length, out int code, out int extraValue, out int extraBits) {
        int found = Array.BinarySearch(LengthBase, length);
        int index;
        if (found >= 0) {
            index = found;
        } else {
            index = ~found - 1;
        }
        code = index + 257;
        extraValue = length - LengthBase[index];
        extraBits = LengthExtraBits[index];
    }

    /// <summary>
    /// Works like EncodeLength, but the code is the table index itself. Distance 100 gives code 13
    /// (base 97), extra value 3 in 5 bits.
    /// </summary>
    internal static void EncodeDistance(int distance, out int code, out int extraValue, out int extraBits) {
        int found = Array.BinarySearch(DistanceBase, distance);
        int index;
        if (found >= 0) {
            index = found;
        } else {
            index = ~found - 1;
        }
        code = index;
        extraValue = distance - DistanceBase[index];
        extraBits = DistanceExtraBits[index];
    }

    internal static int[] CalculateCodeLengths(int[] frequencies, int maxLength) {
        return CodeLengthBuilder.ComputeLengths(frequencies, maxLength);
    }

    /// <summary>
    /// The default cap is 15 bits.
    /// </summary>
    internal static int[] CalculateDefaultCodeLengths(int[] frequencies) {
        return CodeLengthBuilder.ComputeLengths(frequencies, 15);
    }

    /// <summary>
    /// Gives the extra-bit count of repeat symbols 16, 17 and 18; any other symbol gives 0.
    /// </summary>
    internal static int GetRepeatExtraBits(int symbol) {
        switch (symbol - 16) {
            case 0:
                return 2;

            case 1:
                return 3;

            case 2:
                return 7;

            default:
                return 0;

        }
    }

    /// <summary>
    /// The output holds the extra value right after each 16, 17 or 18 symbol, so it holds more than
    /// just symbols.
    /// </summary>
    internal static int[] RunLengthEncode(int[] lengths, int offset, int count) {
        SymbolList symbols = new SymbolList();
        for (int i = 0; i < count;) {
            int value = lengths[offset + i];
            if (value == 0) {
                int run = 0;
                do {
                    run = run + 1;
                } while (i + run < count && run < 138 && lengths[offset + i + run] == 0);
                if (run < 3) {
                    for (int k = 1; k <= run; k++) {
                        symbols.Add(0);
                    }
                } else {
                    // Runs of 3 to 10 zeros use 17 and runs of 11 to 138 use 18; shorter runs are
                    // written as plain zeros.
                    if (run < 11) {
                        symbols.Add(17);
                        symbols.Add(run - 3);
                    } else {
                        symbols.Add(18);
                        symbols.Add(run - 11);
                    }
                }
                i = i + run;
                continue;
            }
            // A nonzero length is written once. Then up to 6 following copies of it can be covered
            // by a 16.
            value = lengths[offset + i++];
            symbols.Add(value);
            int repeat = 0;
            while (i + repeat < count && (repeat < 6 && lengths[offset + i + repeat] == value)) {
                repeat = repeat + 1;
            }
            // With fewer than 3 copies, i stays put, and the copies are written one at a time on
            // later passes.
            if (repeat >= 3) {
                symbols.Add(16);
                symbols.Add(repeat - 3);
                i = i + repeat;
            }
        }
        return symbols.ToArray();
    }

    private sealed class CodeLengthBuilder {
        internal static int[] ComputeLengths(int[] frequencies, int maxLength) {
            int[] order = new int[frequencies.Length];
            int[] sorted = new int[frequencies.Length];
            for (int i = 0; i < order.Length; i++) {
                order[i] = i;
            }
            Array.Copy(frequencies, sorted, frequencies.Length);
            // Sorts a copy of the frequencies and moves the symbol numbers along with it, so
            // order[k] says which symbol holds the k-th smallest frequency.
            Array.Sort(sorted, order);
            int skipped = 0;
            while (skipped < sorted.Length && sorted[skipped] == 0) {
                skipped = skipped + 1;
            }
            int[] weights = new int[sorted.Length - skipped];
            Array.Copy(sorted, skipped, weights, 0, weights.Length);
            int[] lengths;
            // With no used symbols every length is 0. With a single used symbol it gets length 1.
            if (weights.Length == 0) {
                lengths = new int[0];
            } else if (weights.Length == 1) {
                lengths = new int[] {1};
            } else {
                lengths = PackageMerge(weights, maxLength);
            }
            int[] result = new int[frequencies.Length];
            for (int i = 0; i < lengths.Length; i++) {
                // Sorted positions are mapped back to symbols. Symbols with frequency 0 keep
                // length 0.
                result[order[i + skipped]] = lengths[i];
            }
            return result;
        }
        /// <summary>
        /// weights is ascending and positive. levels[k] holds a list for each of maxLength levels,
        /// made by merging the original weights with packages from the level below.
        /// </summary>
        private static int[] PackageMerge(int[] weights, int maxLength) {
            int count = weights.Length;
            int[][] levels = new int[maxLength][];
            levels[0] = weights;
            // Pairs next to each other are added up into packages. An odd last item is left out.
            int[] packages = new int[weights.Length / 2];
            for (int i = 0; i < packages.Length; i++) {
                packages[i] = weights[i * 2] + weights[i * 2 + 1];
            }
            for (int level = 1; level < maxLength; level++) {
                int[] merged = Merge(packages, weights);
                levels[level] = merged;
                packages = new int[merged.Length / 2];
                for (int i = 0; i < packages.Length; i++) {
                    packages[i] = merged[i * 2] + merged[i * 2 + 1];
                }
            }
            // Works down from the top level, starting with 2*(count-1) items. Each item that
            // equals the next unused weight adds one bit to that symbol. Every other item is a
            // package, and the package count sets how many pairs to take from the level below.
            int[] lengths = new int[count];
            int take = count - 1;
            for (int level = maxLength - 1; level >= 0; level--) {
                int[] items = levels[level];
                int packageCount = 0;
                int symbol = 0;
                for (int i = 0; i < take * 2; i++) {
                    if (symbol < weights.Length && weights[symbol] == items[i]) {
                        lengths[symbol]++;
                        symbol++;
                    } else {
                        packageCount++;
                    }
                }
                take = packageCount;
            }

            return lengths;
        }

        /// <summary>
        /// Merges two ascending lists into one. When a weight and a package are equal, the weight
        /// goes first.
        /// </summary>
        private static int[] Merge(int[] packages, int[] weights) {
            int[] merged = new int[packages.Length + weights.Length];
            int packageIndex = 0;
            int weightIndex = 0;
            int mergedIndex = 0;
            while (packageIndex < packages.Length && weightIndex < weights.Length) {
                if (packages[packageIndex] >= weights[weightIndex]) {
                    merged[mergedIndex++] = weights[weightIndex++];
                } else {
                    merged[mergedIndex++] = packages[packageIndex++];
                }
            }
            while (packageIndex < packages.Length) {
                merged[mergedIndex++] = packages[packageIndex++];
            }
            while (weightIndex < weights.Length) {
                merged[mergedIndex++] = weights[weightIndex++];
            }

            return merged;
        }
    }
    /// <summary>
    /// Pairs a code with the index of its symbol while BuildNode sorts codes into subtrees.
    /// </summary>
    private struct SymbolRecord {
        internal HuffmanCode Entry;
        internal ushort SymbolIndex;
    }
}
