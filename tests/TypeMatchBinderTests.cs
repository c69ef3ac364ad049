using System.Reflection;
using Xunit;

public class TypeMatchBinderTests
{
  private const BindingFlags Static = BindingFlags.Public | BindingFlags.Static;
  private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;

  public class Sample
  {
    public static int Get(int x) => x;
    public static string Get(string x) => x + "!";
    public static T Echo<T>(T x) => x;
    public static int Echo(int x) => -x;
    public static int Half(int x) => x / 2;
    public int this[int i] => i;
    public string this[string s] => s;
  }

  public class Base
  {
    public int Value;
  }

  public class Derived : Base
  {
    public new string Value;
  }

  [Fact]
  public void SelectsMethodByReturnAndParameterTypes()
  {
    Assert.Equal(typeof(string), typeof(Sample).GetMethod("Get", Static, new TypeMatchBinder(typeof(string)), new[] { typeof(string) }, null).ReturnType);
    Assert.Null(typeof(Sample).GetMethod("Get", Static, new TypeMatchBinder(typeof(long)), new[] { typeof(int) }, null));
  }

  [Fact]
  public void SelectsGenericMethodOnlyWithTypeArguments()
  {
    MethodInfo generic = typeof(Sample).GetMethod("Echo", Static, new TypeMatchBinder(typeof(string), new[] { typeof(string) }), new[] { typeof(string) }, null);
    Assert.Equal("a", generic.Invoke(null, new object[] { "a" }));
    MethodInfo plain = typeof(Sample).GetMethod("Echo", Static, new TypeMatchBinder(typeof(int)), new[] { typeof(int) }, null);
    Assert.False(plain.IsGenericMethod);
  }

  [Fact]
  public void SelectsPropertyByTypeAndIndexTypes()
  {
    PropertyInfo property = typeof(Sample).GetProperty("Item", Instance, new TypeMatchBinder(null), typeof(string), new[] { typeof(string) }, null);
    Assert.Equal(typeof(string), property.GetIndexParameters()[0].ParameterType);
    Assert.Null(typeof(Sample).GetProperty("Item", Instance, new TypeMatchBinder(null), typeof(string), new[] { typeof(int) }, null));
  }

  [Fact]
  public void BindsCallAndFieldByValueTypes()
  {
    TypeMatchBinder binder = new TypeMatchBinder(null);
    Assert.Equal("a!", typeof(Sample).InvokeMember("Get", BindingFlags.InvokeMethod | Static, binder, null, new object[] { "a" }));
    Derived target = new Derived();
    typeof(Derived).InvokeMember("Value", BindingFlags.SetField | Instance, binder, target, new object[] { "s" });
    typeof(Derived).InvokeMember("Value", BindingFlags.SetField | Instance, binder, target, new object[] { 5 });
    Assert.Equal("s", target.Value);
    Assert.Equal(5, ((Base) target).Value);
  }

  [Fact]
  public void ChangesArgumentTypeOrGivesNull()
  {
    TypeMatchBinder binder = new TypeMatchBinder(null);
    Assert.Equal(4, typeof(Sample).GetMethod("Half").Invoke(null, BindingFlags.Default, binder, new object[] { "8" }, null));
    Assert.Null(binder.ChangeType(new object(), typeof(int), null));
  }
}
