using System.Collections.Generic;

internal sealed class SymbolList : List<int> {
}
