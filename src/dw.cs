internal class dw
{
  public string alo;
}
