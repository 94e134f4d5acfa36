/*
 * Declares an empty abstract base that only subclasses can construct.
 */
namespace Devart.Connectivity
{
  public abstract class QueryBase
  {
    protected QueryBase()
    { }
  }
}
