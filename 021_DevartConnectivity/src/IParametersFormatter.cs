/*
 * Declares a conversion of a parameter collection into an untyped formatted object.
 */
namespace Devart.Connectivity
{
  public interface IParametersFormatter
  {
    object Format(IParameters parameters);
  }
}
