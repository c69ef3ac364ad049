/// <summary>
/// Wraps an inner type reference as a pointer and appends a decoded suffix to the inner full name.
/// Its assembly-qualified name joins the inner full name, a decoded separator and the scope's alo
/// value.
/// </summary>
internal sealed class PointerTypeReference : DecoratedTypeReference
{
  public PointerTypeReference(TypeReference inner)
    : base(inner)
  {
  }

  public override Phase Kind => Phase.Pointer;

  public override string FullName => base.FullName + StringDecryptor.DecodeString("\uF35B", 62321);

  public override string AssemblyQualifiedName => base.FullName + StringDecryptor.DecodeString("\uE28D\uE28B\uE287", 58023) + this.Scope.alo;
}
