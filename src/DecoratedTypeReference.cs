/*
 * Base for wrappers that take their naming and scope from an inner type reference, which
 * subclasses decorate with suffixes. Setting FullName always throws, and Scope writes go through
 * to the inner reference.
 */
using System;

internal abstract class DecoratedTypeReference : TypeReference
{
  private TypeReference _inner;

  public TypeReference Inner => this._inner;

  public override string FullName
  {
    get => this._inner.FullName;
    set => throw new NotSupportedException(StringDecryptor.DecodeString("\uF216뿨몐Ꮕஔ톊쒵㈷\uE47E", 63076));
  }

  public override string AssemblyQualifiedName => this._inner.AssemblyQualifiedName;

  public override dw Scope
  {
    get => this._inner.Scope;
    set => this._inner.Scope = value;
  }

  /// <summary>
  /// An empty name goes to the base because every name here is read from the inner reference.
  /// </summary>
  internal DecoratedTypeReference(TypeReference inner)
    : base(string.Empty)
  {
    this._inner = inner;
  }
}
