/*
 * Declares bit flags describing a metadata object's capabilities and visibility.
 */
using System;

namespace Devart.Connectivity
{
  /// <summary>
  /// The Flags attribute lets these values be combined with bitwise OR, so each member is a
  /// distinct power of two and None is zero.
  /// </summary>
  [Flags]
  public enum ObjectFlags
  {
    None = 0x0,
    Custom = 0x1,
    Queryable = 0x2,
    Createable = 0x4,
    Updateable = 0x8,
    Deletable = 0x10,
    Filtrable = 0x20,
    Hidden = 0x40,
    Replicateable = 0x80,
    ComplexType = 0x100,
  }
}
