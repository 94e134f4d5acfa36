/*
 * Declares an attribute, allowed only on properties, that holds one string given to the
 * constructor and exposed through Value.
 */
using System;

namespace Devart.Obreza.Providers
{
  [AttributeUsage(AttributeTargets.Property)]
  public class ClassListAttribute : Attribute
  {
    string fValue;
    public ClassListAttribute(string value)
    {
      Value = value;
    }

    public string Value
    {
      get { return fValue; }
      set { fValue = value; }
    }
  }
}
