using System;
using System.Collections.Generic;
using System.Data;

namespace Devart.Connectivity
{
  public interface IResultSet : IDataRecord, IDisposable
  {
    int RecordsAffected { get; }
    FieldInfoCollection FieldsInfo { get; }
    bool Eof { get; }
    bool HasRows { get; }
    bool Read();
    Dictionary<string, object> Properties { get; }
    event EventHandler Disposed;

    /// <summary>
    /// Gets the column ordinal given the name of the column.
    /// </summary>
    /// <param name="name">Name of the column.</param>
    /// <param name="i">Column index</param>
    /// <returns>true if the column is present, otherwise returns false</returns>
    bool TryGetOrdinal(string name, out int i);
  }
}
