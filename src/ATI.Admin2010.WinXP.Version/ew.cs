internal class ew
{
}
