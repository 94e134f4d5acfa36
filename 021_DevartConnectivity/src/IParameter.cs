/*
 * Declares a named, typed parameter whose value is held as an untyped object.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  public interface IParameter
  {
    string Name { get; set; }
    DbType DbType { get; set; }
    Object Value { get; set; }
  }
}
