/*
 * Property attribute that holds a list of property names. The single-name constructor wraps its
 * name in a one-element array.
 */
using System;

namespace Devart.Obreza.Providers
{
  [AttributeUsage(AttributeTargets.Property)]
  public class ClearOnAttribute : Attribute
  {
    public ClearOnAttribute(string[] properties)
    {
      Properties = properties;
    }

    public ClearOnAttribute(string property)
    {
      Properties = new string[] { property };
    }

    public string[] Properties { get; set; }
  }
}
