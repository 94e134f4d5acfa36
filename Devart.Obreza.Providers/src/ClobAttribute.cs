/*
 * Marker attribute for properties that carries no data of its own.
 */
using System;

namespace Devart.Obreza.Providers
{
  [AttributeUsage(AttributeTargets.Property)]
  public class ClobAttribute : Attribute
  {
    public ClobAttribute()
    {
    }
  }
}
