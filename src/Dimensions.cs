internal struct Dimensions {
    internal int Width;
    internal int Height;
}
