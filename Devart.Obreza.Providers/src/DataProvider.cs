/*
 * Abstract Provider subclass that adds only a protected constructor.
 */
namespace Devart.Obreza.Providers
{
  public abstract class DataProvider : Provider
  {
    protected DataProvider()
    {
    }
  }
}
