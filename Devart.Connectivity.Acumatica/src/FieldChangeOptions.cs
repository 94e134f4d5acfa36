/*
 * Bit flags Create (1) and Update (2); CreateAndUpdate combines both into 3, and None (0) sets
 * neither.
 */
using System;

namespace Devart.Connectivity.Acumatica
{
  [Flags]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Internal usage only")]
  internal enum FieldChangeOptions
  {
    None = 0,
    Create = 1,
    Update = 2,
    CreateAndUpdate = Create | Update
  }
}
