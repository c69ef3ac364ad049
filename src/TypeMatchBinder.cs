/*
 * Reflection binder that chooses members by exact type equality and never by conversion. Fields
 * are matched by the value's runtime type, methods by argument runtime types or declared parameter
 * types, and properties by property and index types. SelectMethod also filters on the stored
 * return type and, when generic arguments were given, keeps only generic definitions of matching
 * arity and closes them over those arguments before comparing. Each selection returns the first
 * match in array order, or null when nothing matches.
 */
using System;
using System.Reflection;

internal sealed class TypeMatchBinder : Binder
{
  private Type _returnType;
  private Type[] _genericArguments;
  /// <summary>
  /// True only for a non-empty generic argument array; a null or empty array means only non-generic
  /// methods are accepted.
  /// </summary>
  private bool _hasGenericArguments;

  /// <summary>
  /// No generic arguments are stored here, so only non-generic methods can be selected.
  /// </summary>
  public TypeMatchBinder(Type returnType) => this._returnType = returnType;

  public TypeMatchBinder(Type returnType, Type[] genericArguments)
  {
    this._returnType = returnType;
    this._genericArguments = genericArguments;
    this._hasGenericArguments = genericArguments != null && genericArguments.Length != 0;
  }

  public override FieldInfo BindToField(
    BindingFlags bindingAttr,
    FieldInfo[] match,
    object value,
    System.Globalization.CultureInfo culture)
  {
    for (int index = 0; index < match.Length; ++index)
    {
      FieldInfo fieldInfo = match[index];
      // Exact equality: a field of type object does not match a string value, and a null value
      // throws on GetType.
      if (fieldInfo.FieldType.Equals(value.GetType()))
        return fieldInfo;
    }
    return null;
  }

  public override MethodBase BindToMethod(
    BindingFlags bindingAttr,
    MethodBase[] match,
    ref object[] args,
    ParameterModifier[] modifiers,
    System.Globalization.CultureInfo culture,
    string[] names,
    out object state)
  {
    state = null;
    for (int index = 0; index < match.Length; ++index)
    {
      MethodBase methodBase = match[index];
      // Generic definitions are kept only when generic arguments were given, otherwise only
      // non-generic methods are kept; arity and return type are not checked here.
      if (this._hasGenericArguments)
      {
        if (!methodBase.IsGenericMethodDefinition)
          continue;
      }
      else if (methodBase.IsGenericMethodDefinition)
        continue;
      if (this.ParametersMatchArguments(methodBase.GetParameters(), args))
        return methodBase;
    }
    return null;
  }

  public override object ChangeType(object value, Type type, System.Globalization.CultureInfo culture)
  {
    try
    {
      // Only InvalidCastException turns into null; FormatException or OverflowException from
      // Convert still propagate.
      return Convert.ChangeType(value, type);
    }
    catch (InvalidCastException)
    {
      return null;
    }
  }

  /// <summary>
  /// Nothing to undo, because BindToMethod never reorders arguments and leaves state null.
  /// </summary>
  public override void ReorderArgumentArray(ref object[] args, object state)
  {
  }

  public override MethodBase SelectMethod(
    BindingFlags bindingAttr,
    MethodBase[] match,
    Type[] types,
    ParameterModifier[] modifiers)
  {
    for (int index = 0; index < match.Length; ++index)
    {
      MethodBase methodBase = match[index];
      if (this._hasGenericArguments)
      {
        // Example: with generic arguments {int}, the definition M<T> passes and M<T, U> is
        // skipped.
        if (!methodBase.IsGenericMethodDefinition || methodBase.GetGenericArguments().Length != this._genericArguments.Length)
          continue;
      }
      else if (methodBase.IsGenericMethodDefinition)
        continue;
      // Constructors are not MethodInfo, so they skip the return type check and go straight to the
      // parameter comparison.
      if (methodBase is MethodInfo methodInfo)
      {
        if (this._hasGenericArguments)
          methodBase = methodInfo = methodInfo.MakeGenericMethod(this._genericArguments);
        if (!methodInfo.ReturnType.Equals(this._returnType))
          continue;
      }
      if (TypeMatchBinder.ParametersMatchTypes(methodBase.GetParameters(), types))
        return methodBase;
    }
    return null;
  }

  public override PropertyInfo SelectProperty(
    BindingFlags bindingAttr,
    PropertyInfo[] match,
    Type returnType,
    Type[] indexes,
    ParameterModifier[] modifiers)
  {
    for (int index = 0; index < match.Length; ++index)
    {
      PropertyInfo propertyInfo = match[index];
      // The comparison uses the returnType argument passed by the caller, not the binder's stored
      // return type.
      if (propertyInfo.PropertyType.Equals(returnType) && TypeMatchBinder.ParametersMatchTypes(propertyInfo.GetIndexParameters(), indexes))
        return propertyInfo;
    }
    return null;
  }

  private bool ParametersMatchArguments(ParameterInfo[] parameters, object[] arguments)
  {
    // No optional parameters or params arrays are considered, and a null argument throws on
    // GetType.
    if (parameters.Length != arguments.Length)
      return false;
    for (int index = 0; index < parameters.Length; ++index)
    {
      if (!parameters[index].ParameterType.Equals(arguments[index].GetType()))
        return false;
    }
    return true;
  }

  private static bool ParametersMatchTypes(ParameterInfo[] parameters, Type[] types)
  {
    if (parameters.Length != types.Length)
      return false;
    for (int index = 0; index < parameters.Length; ++index)
    {
      if (!parameters[index].ParameterType.Equals(types[index]))
        return false;
    }
    return true;
  }
}
