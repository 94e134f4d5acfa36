/*
 * Declares combinable bit flags that mark a procedure as custom or hidden.
 */
using System;

namespace Devart.Connectivity
{
  [Flags]
  public enum ProcedureFlags
  {
    None = 0x0,
    Custom = 0x1,
    Hidden = 0x2,
  }
}
