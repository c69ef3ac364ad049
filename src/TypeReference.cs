/*
 * Type reference that carries a scope and a kind. The kind is Plain here and is overridden to mark
 * array or pointer wrappers, which the Is properties test.
 */
using System;

internal class TypeReference : ed
{
  private dw _scope;
  private string _assemblyQualifiedName;
  public int Tag;

  public virtual Phase Kind => Phase.Plain;

  public bool IsPlain => this.Kind == Phase.Plain;

  public bool IsArray => this.Kind == Phase.Array;

  public bool IsPointer => this.Kind == Phase.Pointer;

  public virtual dw Scope
  {
    get => this._scope;
    set => this._scope = value;
  }

  public virtual string AssemblyQualifiedName
  {
    get
    {
      // Computed on the first read from the base full name, a decoded separator and the scope's
      // alo value, then cached, so a later Scope change does not alter the result.
      if (this._assemblyQualifiedName == null)
        this._assemblyQualifiedName = base.FullName + StringDecryptor.DecodeString("\uF29A\uF296", 62134) + this.Scope.alo;
      return this._assemblyQualifiedName;
    }
  }

  public TypeReference(string name)
    : base(name)
  {
  }
}
