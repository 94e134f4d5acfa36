/*
 * Abstract base for connection property sets that gives subclasses the constant OrderShift of 100.
 */
using System.Resources;

namespace Devart.Obreza.Providers
{
  public abstract class ConnectionPropertiesBase : IConnectionProperties
  {
    protected const int OrderShift = 100;

    protected ConnectionPropertiesBase()
    {
    }
  }
}
