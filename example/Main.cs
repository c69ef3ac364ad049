using System;
using System.Reflection;

TypeReference number = new TypeReference("System.Int32");
number.Scope = new dw { alo = typeof(int).Assembly.FullName };
TypeReference uri = new TypeReference("System.Uri");
uri.Scope = new dw { alo = typeof(Uri).Assembly.FullName };
foreach (TypeReference reference in new[] { number, uri, new ArrayTypeReference(number) })
  Console.WriteLine("TypeResolver: " + reference.FullName + " resolves to " + TypeResolver.ResolveType(reference));

MethodInfo abs = typeof(Math).GetMethod("Abs", BindingFlags.Public | BindingFlags.Static, new TypeMatchBinder(typeof(double)), new[] { typeof(double) }, null);
Console.WriteLine("TypeMatchBinder: Math.Abs overload picked: " + abs);

Console.WriteLine("StringDecryptor: decoded \"" + StringDecryptor.DecodeString("\uF45C\uF45A", 62471) + "\"");

int[] frequencies = { 5, 9, 12, 13, 16, 45 };
int[] lengths = DeflateTables2.CalculateDefaultCodeLengths(frequencies);
HuffmanCode[] entries = DeflateTables2.BuildEntries(lengths);
for (int symbol = 0; symbol < entries.Length; symbol++)
  Console.WriteLine("DeflateTables2: symbol " + symbol + ", frequency " + frequencies[symbol] + ", length " + lengths[symbol] + ", code " + Convert.ToString(entries[symbol].Code, 2).PadLeft(lengths[symbol], '0'));
HuffmanNode2 node = DeflateTables2.BuildTrees(entries, entries).LiteralTree;
for (int bit = entries[0].Length - 1; bit >= 0; bit--)
  node = (entries[0].Code >> bit & 1) != 0 ? node.One : node.Zero;
Console.WriteLine("DeflateTables2: code of symbol 0 decodes back to symbol " + node.Symbol);
