using System;

namespace Devart.Connectivity.Acumatica
{
  [Flags]
  internal enum SupportedFilterOperation
  {
    None = 0,
    Equal = 1,
    LessThan = 2,
    GreaterThan = 4,
    Range = 8,
    All = Range | GreaterThan | LessThan | Equal,
  }
}
