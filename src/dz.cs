internal class dz
{
}
