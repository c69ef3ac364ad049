/// <summary>
/// Decodes a string by XOR-ing each character with the key, keeping the low 16 bits, through one
/// shared Decryptor instance. Because XOR is its own inverse, calling it again with the same key
/// restores the input.
/// </summary>
internal sealed class StringDecryptor
{
  public static string DecodeString(string text, int key) => StringDecryptor.Decryptor.Instance.XorString(text, key);

  private sealed class Decryptor
  {
    public static readonly StringDecryptor.Decryptor Instance = new StringDecryptor.Decryptor();

    private Decryptor()
    {
    }

    public string XorString(string text, int key)
    {
      char[] chArray = text.ToCharArray();
      for (int index = chArray.Length - 1; index >= 0; --index)
        chArray[index] = (char) (chArray[index] ^ key);
      return new string(chArray);
    }
  }
}
