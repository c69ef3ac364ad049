internal sealed class ArrayTypeReference : DecoratedTypeReference
{
  public ArrayTypeReference(TypeReference inner)
    : base(inner)
  {
  }

  public override Phase Kind => Phase.Array;

  public override string FullName => base.FullName + StringDecryptor.DecodeString("\uF216뿨몐Ꮕஔ톊쒵㈷\uE80F", 62471);

  public override string AssemblyQualifiedName => base.FullName + StringDecryptor.DecodeString("\uF216뿨몐Ꮕஔ톊쒵㈷\uE80F", 59184) + this.Scope.alo;
}
