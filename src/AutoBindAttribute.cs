/*
 * Marks any code element for automatic binding with an optional name and a search range. The
 * parameterless and name-only constructors default the range to InChildren.
 */
using System;
using System.Linq;

[AttributeUsage(AttributeTargets.All)]
public class AutoBindAttribute : Attribute
{
  public readonly string name;
  public readonly BindRange bindRange;

  public AutoBindAttribute()
  {
    name = null;
    bindRange = BindRange.InChildren;
  }

  public AutoBindAttribute(string name_)
  {
    name = name_;
    bindRange = BindRange.InChildren;
  }

  public AutoBindAttribute(string name_, BindRange bindRange_)
  {
    name = name_;
    bindRange = bindRange_;
  }
}
