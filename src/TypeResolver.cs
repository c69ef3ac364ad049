/*
 * Turns type references into runtime Types, trying the assembly-qualified name first and then the
 * plain full name. The static constructor, which runs before the first resolution, registers an
 * AssemblyResolve handler that answers requests for the assembly containing dz with that loaded
 * assembly.
 */
using System;
using System.Reflection;

internal sealed class TypeResolver
{
  static TypeResolver() => AppDomain.CurrentDomain.AssemblyResolve += TypeResolver.ResolveOwnAssembly;

  internal static Type ResolveType(TypeReference reference)
  {
    Type type = Type.GetType(reference.AssemblyQualifiedName);
    if (type == null)
    {
      type = Type.GetType(reference.FullName);
      // When both lookups return null, it throws unless the full name equals one decoded value,
      // and in that case null is returned.
      if (type == null && reference.FullName != StringDecryptor.DecodeString("\uF216뿨몐Ꮕஔ톊쒵㈷\uE993", 61906))
        throw new InvalidOperationException(string.Format(StringDecryptor.DecodeString("", 58607), reference.AssemblyQualifiedName));
    }
    return type;
  }

  internal static Type[] ResolveTypes(TypeReference[] references)
  {
    // Results keep the input order; a reference that makes ResolveType throw abandons the whole
    // array.
    Type[] typeArray = new Type[references.Length];
    for (int index = 0; index < references.Length; ++index)
      typeArray[index] = TypeResolver.ResolveType(references[index]);
    return typeArray;
  }

  private static Assembly ResolveOwnAssembly(object sender, ResolveEventArgs args)
  {
    Assembly assembly = typeof (dz).Assembly;
    // The full display name must match exactly; any other request returns null, so other handlers
    // or the default failure apply.
    if (args.Name == assembly.FullName)
      return assembly;
    return null;
  }
}
