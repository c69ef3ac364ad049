internal sealed class PointerTypeReference : DecoratedTypeReference
{
  public PointerTypeReference(TypeReference inner)
    : base(inner)
  {
  }

  public override Phase Kind => Phase.Pointer;

  public override string FullName => base.FullName + StringDecryptor.DecodeString("\uF216뿨몐Ꮕஔ톊쒵㈷\uE803", 62321);

  public override string AssemblyQualifiedName => base.FullName + StringDecryptor.DecodeString("\uF216뿨몐Ꮕஔ톊쒵㈷\uE803", 58023) + this.Scope.alo;
}
