/*
 * Class attribute that passes the given type, its full name and the Array result type to
 * ProviderInfoAttribute. A null type throws when FullName is read.
 */
using System;

namespace Devart.Obreza.Providers
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public class ConnectionPropertiesAttribute : ProviderInfoAttribute
  {
    public ConnectionPropertiesAttribute(Type type)
      : base(type, type.FullName, null, null, ActionResultType.Array)
    {
    }
  }
}
