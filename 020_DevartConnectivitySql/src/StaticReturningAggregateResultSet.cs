/*
 * Combines one row of a base result set with the rows of a foreign result set into a single
 * result. The constructor reads the first base row, and each Read advances only the foreign set,
 * so base values repeat on every row. Field access resolves each requested index to whichever set
 * has a matching column and caches that choice per index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Devart.Connectivity.Sql.Internal;
using Devart.Common;

namespace Devart.Connectivity.Sql
{
  [Obsolete("Use AggregateResultSet with StaticOperation instead.")]
  public class StaticReturningAggregateResultSet : ResultSetBase
  {
    IMetadataObject mdObject;
    IResultSet baseResultSet;
    IResultSet foreignResultSet;
    /// <summary>
    /// Maps each field index to the result set that serves it and the ordinal within that set,
    /// filled lazily by GetResultSet.
    /// </summary>
    Dictionary<int, KeyValuePair<IResultSet, int>> resultSetMap;
    bool eof;
    public StaticReturningAggregateResultSet(IMetadataObject mdObject, FieldInfoCollection fields, IResultSet baseResultSet, IResultSet foreignResultSet, int recordsAffected = 0)
      : base(fields, recordsAffected)
    {
      this.mdObject = mdObject;
      this.baseResultSet = baseResultSet;
      this.foreignResultSet = foreignResultSet;
      this.resultSetMap = new Dictionary<int, KeyValuePair<IResultSet, int>>();
      // Reading the base row here settles Eof and HasRows before any Read, and an empty base set
      // makes the whole result empty.
      this.eof = !this.baseResultSet.Read();
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.baseResultSet != null)
          this.baseResultSet.Dispose();
        if (this.foreignResultSet != null)
          this.foreignResultSet.Dispose();
        this.baseResultSet = null;
        this.foreignResultSet = null;
        this.resultSetMap = null;
      }
      base.Dispose(disposing);
    }
    public override bool Eof
    {
      get { return this.eof; }
    }
    public override bool HasRows
    {
      get { return !this.eof; }
    }
    /// <summary>
    /// Rows come only from the foreign set: when it runs out it is disposed and the result is at
    /// its end. With no foreign set, the first Read already returns false.
    /// </summary>
    public override bool Read()
    {
      if (!this.eof
        && this.foreignResultSet != null)
      {
        if (this.foreignResultSet.Read())
        {
          return true;
        }
        else
        {
          this.foreignResultSet.Dispose();
          this.foreignResultSet = null;
        }
      }
      this.eof = true;
      return false;
    }
    /// <summary>
    /// Prefers the foreign set when it has a column named by the field's alias, or by its name when
    /// there is no alias. For example, field 1 aliased Total found at foreign ordinal 0 rewrites i
    /// to 0. Otherwise the base set is used at the same index, and choices are cached only while a
    /// foreign set exists.
    /// </summary>
    IResultSet GetResultSet(ref int i)
    {
      if (!this.resultSetMap.ContainsKey(i))
      {
        if (this.foreignResultSet != null)
        {
          int ord;
          if (this.foreignResultSet.TryGetOrdinal(!string.IsNullOrEmpty(this.FieldsInfo[i].Alias)
            ? this.FieldsInfo[i].Alias
            : this.FieldsInfo[i].Name, out ord))
          {
            this.resultSetMap.Add(i, new KeyValuePair<IResultSet, int>(this.foreignResultSet, ord));
            i = ord;
            return this.foreignResultSet;
          }
          else
          {
              this.resultSetMap.Add(i, new KeyValuePair<IResultSet, int>(this.baseResultSet, i));
              return this.baseResultSet;
          }
        }
        else
          return this.baseResultSet;
      }
      else
      {
        var p = this.resultSetMap[i];
        i = p.Value;
        return p.Key;
      }
    }
    public override bool GetBoolean(int i)
    {
      return GetResultSet(ref i).GetBoolean(i);
    }
    public override DateTime GetDateTime(int i)
    {
      return GetResultSet(ref i).GetDateTime(i);
    }
    public override byte GetByte(int i)
    {
      return GetResultSet(ref i).GetByte(i);
    }
    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      return GetResultSet(ref i).GetBytes(i, fieldOffset, buffer, bufferoffset, length);
    }
    public override char GetChar(int i)
    {
      return GetResultSet(ref i).GetChar(i);
    }
    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      return GetResultSet(ref i).GetChars(i, fieldoffset, buffer, bufferoffset, length);
    }
    public override decimal GetDecimal(int i)
    {
      return GetResultSet(ref i).GetDecimal(i);
    }
    public override double GetDouble(int i)
    {
      return GetResultSet(ref i).GetDouble(i);
    }
    public override float GetFloat(int i)
    {
      return GetResultSet(ref i).GetFloat(i);
    }
    public override Guid GetGuid(int i)
    {
      return GetResultSet(ref i).GetGuid(i);
    }
    public override short GetInt16(int i)
    {
      return GetResultSet(ref i).GetInt16(i);
    }
    public override int GetInt32(int i)
    {
      return GetResultSet(ref i).GetInt32(i);
    }
    public override long GetInt64(int i)
    {
      return GetResultSet(ref i).GetInt64(i);
    }
    public override string GetString(int i)
    {
      return GetResultSet(ref i).GetString(i);
    }
    public override object GetValue(int i)
    {
      return GetResultSet(ref i).GetValue(i);
    }
    /// <summary>
    /// A field whose serving set is at its end reads as null instead of calling into that set.
    /// </summary>
    public override bool IsDBNull(int i)
    {
      var rs = GetResultSet(ref i);
      if (rs.Eof)
        return true;
      else
        return rs.IsDBNull(i);
    }
  }
}
