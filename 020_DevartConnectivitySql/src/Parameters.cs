/*
 * Defines a query parameter and an ordered collection of parameters addressable by position or by
 * name. Parameter derives SqlType from DbType on every DbType assignment. Parameters holds each
 * entry both in a list, which fixes positional order, and in a dictionary keyed by the lowercased
 * name, so name lookups ignore case. Add and RenameParameter keep the two in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public sealed class Parameter : ISqlShimParameter, IParameter
  {
    private DbType dbType;

    public Parameter(string name, DbType dbType, object value)
    {
      Name = name;
      DbType = dbType;
      Value = value;
    }

    public string Name { get; set; }

    public DbType DbType
    {
      get { return dbType; }
      // SqlType is recomputed on every DbType set, so a value assigned to SqlType directly lasts
      // only until DbType changes again.
      set
      {
        dbType = value;
        SqlType = OperationUtilities.DbTypeToSqlType(dbType);
      }
    }

    public SqlDataType SqlType { get; set; }

    public object Value { get; set; }
  }

  public class Parameters : IParameters
  {
    private Dictionary<string, IParameter> map;
    private List<IParameter> list;

    public Parameters()
    {
      map = new Dictionary<string, IParameter>();
      list = new List<IParameter>();
    }

    public int Count
    {
      get { return map.Count; }
    }

    public IParameter this[int index]
    {
      get { return list[index]; }
    }

    public IParameter this[string name]
    {
      get { return GetParameter(name, true); }
    }

    public bool Contains(string name)
    {
      return GetParameter(name, false) != null;
    }

    /// <summary>
    /// Names are keyed in lower case, so adding "ID" when "id" already exists throws from
    /// Dictionary.Add.
    /// </summary>
    public void Add(string name, DbType dbType, object value = null)
    {
      Parameter parameter = new Parameter(name, dbType, value);
      map.Add(name.ToLower(), parameter);
      list.Add(parameter);
    }

    /// <summary>
    /// The entry keeps its list position, so GetOrdinal and this[int] are unchanged. An unknown
    /// name throws, and a newName equal, ignoring case, to another entry's name makes map.Add
    /// throw.
    /// </summary>
    public void RenameParameter(string name, string newName)
    {
      IParameter parameter = GetParameter(name, true);
      map.Remove(parameter.Name.ToLower());
      parameter.Name = newName;
      map.Add(parameter.Name.ToLower(), parameter);
    }

    public void Merge(IParameters fromParameters)
    {
      foreach (IParameter fromParameter in fromParameters)
      {
        var p = GetParameter(fromParameter.Name, false);
        if (p != null)
          p.Value = fromParameter.Value;
      }

      // Second pass: a name like "?2" takes the value at position 1 of fromParameters when that
      // collection has at least two entries, overriding any value copied by name above. The text
      // after "?" must parse as an integer.
      foreach (IParameter parameter in list)
        if (parameter.Name.StartsWith("?"))
        {
          var ordinal = int.Parse(parameter.Name.TrimStart('?')) - 1;
          if (fromParameters.Count > ordinal)
            parameter.Value = fromParameters[ordinal].Value;
        }
    }

    public int GetOrdinal(string name)
    {
      IParameter parameter;
      if (!map.TryGetValue(name.ToLower(), out parameter))
        throw new InvalidOperationException(string.Format("Unknown parameter '{0}'.", name));

      return list.IndexOf(parameter);
    }

    public IParameter GetParameter(string name, bool throwError = true)
    {
      IParameter parameter;
      if (!map.TryGetValue(name.ToLower(), out parameter) && throwError)
        throw new InvalidOperationException(string.Format("Unknown parameter '{0}'.", name));

      return parameter;
    }

    [Obfuscation]
    public IEnumerator<IParameter> GetEnumerator()
    {
      return list.GetEnumerator();
    }

    [Obfuscation]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
