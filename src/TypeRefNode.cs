/*
 * Mutable holder for a parent, a start, length, depth and index, a context reference and a count,
 * with no logic of its own.
 */
using System;

internal class TypeRefNode
{
  public ew Parent;
  public int Start;
  public int Length;
  public int Depth;
  public int Index;
  public TypeReference Context;
  public int Count;
}
