/// <summary>
/// Wraps an inner type reference as an array and appends a decoded suffix to the inner full name.
/// Its assembly-qualified name is built from the inner full name, a decoded separator and the
/// scope's alo value.
/// </summary>
internal sealed class ArrayTypeReference : DecoratedTypeReference
{
  public ArrayTypeReference(TypeReference inner)
    : base(inner)
  {
  }

  public override Phase Kind => Phase.Array;

  public override string FullName => base.FullName + StringDecryptor.DecodeString("\uF45C\uF45A", 62471);

  public override string AssemblyQualifiedName => base.FullName + StringDecryptor.DecodeString("\uE76B\uE76D\uE71C\uE710", 59184) + this.Scope.alo;
}
