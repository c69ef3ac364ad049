internal enum Phase
{
  Plain,
  Array,
  Pointer,
}
