using System;
using Xunit;

public class TypeResolverTests
{
  private static TypeReference Reference(Type type)
  {
    TypeReference reference = new TypeReference(type.FullName);
    reference.Scope = new dw { alo = type.Assembly.FullName };
    return reference;
  }

  [Fact]
  public void ResolvesTypeOutsideCoreLibrary()
  {
    Assert.Equal(typeof(Uri), TypeResolver.ResolveType(Reference(typeof(Uri))));
  }

  [Fact]
  public void ResolvesDecoratedTypes()
  {
    TypeReference array = new ArrayTypeReference(Reference(typeof(int)));
    Assert.True(array.IsArray);
    Assert.Equal(new[] { typeof(int[]), typeof(int[][]), typeof(int).MakePointerType() }, TypeResolver.ResolveTypes(new[] { array, new ArrayTypeReference(array), new PointerTypeReference(Reference(typeof(int))) }));
  }

  [Fact]
  public void ThrowsForUnknownName()
  {
    TypeReference reference = new TypeReference("Nowhere.Missing");
    reference.Scope = new dw { alo = typeof(Uri).Assembly.FullName };
    Assert.Throws<InvalidOperationException>(() => TypeResolver.ResolveType(reference));
  }
}
