/*
 * Declares combinable bit flags for result field traits: nullable, enum, multi-enum and array.
 */
using System;

namespace Devart.Connectivity
{
  [Flags]
  public enum ResultFieldFlags
  {
    None = 0x0,
    Nullable = 0x1,
    Enum = 0x2,
    MultiEnum = 0x4,
    Array = 0x8
  }
}
