using Xunit;

public class StringDecryptorTests
{
  [Fact]
  public void DecodesTextWithItsKey()
  {
    Assert.Equal("[]", StringDecryptor.DecodeString("\uF45C\uF45A", 62471));
  }
}
