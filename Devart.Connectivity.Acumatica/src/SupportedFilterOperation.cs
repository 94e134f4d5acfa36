/*
 * Flags for filter comparisons, combinable with bitwise OR; Equal is another name for Equals.
 */
using System;

namespace Devart.Connectivity.Acumatica
{
  [Flags]
  internal enum SupportedFilterOperation
  {
    None = 0,
    Equals = 1 << 1,
    NotEquals = 1 << 2,
    LessThan = 1 << 3,
    LessThanOrEquals = 1 << 4,
    GreaterThan = 1 << 5,
    GreaterThanOrEquals = 1 << 6,
    Range = 1 << 7,
    /// <summary>
    /// Carries the Equals bit too, so an Equals test also matches this value.
    /// </summary>
    EqualsOrNull = 1 << 8 | Equals,
    Equal = Equals,
    All = ~None
  }
}
