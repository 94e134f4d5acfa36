/*
 * Result returned by an operation's Execute: a data record with affected count, field info,
 * properties and a Disposed event, moved forward by Read or ReadAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

#nullable enable
namespace Devart.Connectivity
{
  
  public interface IResultSet : IDataRecord, IDisposable
  {
    
    int RecordsAffected { get; }

    
    FieldInfoCollection FieldsInfo { get; }

    
    bool Eof { get; }

    
    bool HasRows { get; }

    
    Dictionary<string, object> Properties { get; }

    
    bool Read();

    
    Task<bool> ReadAsync(CancellationToken cancellationToken = default);

    
    event EventHandler? Disposed;

    /// <summary>
    /// Name-to-ordinal lookup whose bool result tells whether i holds a usable ordinal.
    /// </summary>
    bool TryGetOrdinal(string name, out int i);
  }
}
