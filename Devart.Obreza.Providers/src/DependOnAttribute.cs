/*
 * Property attribute, allowed more than once, that names another property and an optional set of
 * values. The three constructors build the value list from none, one or many arguments.
 */
using System;

namespace Devart.Obreza.Providers
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
  public class DependOnAttribute : Attribute
  {
    private string name;
    private object[] values;

    public DependOnAttribute(string name)
    {
      // With no values given, Values is an empty array rather than null.
      this.Name = name;
      this.Values = new object[0];
    }

    public DependOnAttribute(string name, object value)
    {
      this.Name = name;
      // A single value is wrapped in a one-element array, so Values always has the same shape for
      // every constructor.
      this.Values = new object[] { value };
    }

    public DependOnAttribute(string name, params object[] values)
    {
      this.Name = name;
      this.Values = values;
    }

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public object[] Values
    {
      get { return values; }
      set { values = value; }
    }
  }
}
