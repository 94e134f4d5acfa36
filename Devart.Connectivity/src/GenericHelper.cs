/*
 * Tests whether a value equals any of the listed arguments, using default equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.Connectivity
{
  public static class GenericHelper
  {
    public static bool IsIn<T>(this T value, params T[] list)
    {
      return ((IEnumerable<T>) list).Contains<T>(value: value);
    }
  }
}
