/*
 * Enumerable set of parameters that can be read by index or by name, where a name lookup may yield
 * null.
 */
using System.Collections.Generic;
using System.Data;

#nullable enable
namespace Devart.Connectivity
{
  public interface IParameters : IEnumerable<IParameter>
  {
    int Count { get; }
    IParameter this[int index] { get; }
    IParameter? this[string name] { get; }
    /// <summary>
    /// Since value defaults to null, a parameter can be added with only a name and type.
    /// </summary>
    void Add(string name, DbType dbType, object? value = null);
    bool Contains(string name);
    void Merge(IParameters fromParameters);
    void RenameParameter(string name, string newName);
    int GetOrdinal(string name);
  }
}
