/*
 * Presents one fixed row from a base result set alongside the rows of a second, foreign result
 * set, so that each row read combines the base row's columns with the current foreign row's
 * columns. The constructor moves the base set to its first row once. After that, Read and
 * ReadAsync advance only the foreign set. Every typed getter goes through GetResultSet, which maps
 * a column ordinal of this set to the result set that holds the column and to its ordinal there,
 * and caches that choice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Devart.Common;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// This functionality is obsolete in Devart.Connectivity. Please, use the following class instead: AggregateResultSet.
  /// </summary>
  [Obsolete("Use AggregateResultSet with StaticOperation instead.")]
  public class StaticReturningAggregateResultSet : ResultSetBase
  {
    IMetadataObject mdObject;
    IResultSet baseResultSet;
    IResultSet foreignResultSet;
    /// <summary>
    /// Caches, for each ordinal of this set, the result set that supplies the column and the
    /// ordinal to read there. GetResultSet fills it on first use of each ordinal.
    /// </summary>
    Dictionary<int, KeyValuePair<IResultSet, int>> resultSetMap;
    bool eof;

    public StaticReturningAggregateResultSet(IMetadataObject mdObject, FieldInfoCollection fields, IResultSet baseResultSet, IResultSet foreignResultSet, int recordsAffected = 0) : base(fields, recordsAffected)
    {
      this.mdObject = mdObject;
      this.baseResultSet = baseResultSet;
      this.foreignResultSet = foreignResultSet;

      resultSetMap = new Dictionary<int, KeyValuePair<IResultSet, int>>();
      // The base set is read exactly once, here. When it has no row, eof starts true, and Read
      // then never touches the foreign set.
      eof = !baseResultSet.Read();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (baseResultSet != null)
          baseResultSet.Dispose();
        if (foreignResultSet != null)
          foreignResultSet.Dispose();

        baseResultSet = null;
        foreignResultSet = null;
        resultSetMap = null;
      }

      base.Dispose(disposing);
    }

    #region DataReader Members

    public override bool Eof
    {
      get { return eof; }
    }

    public override bool HasRows
    {
      get { return !eof; }
    }

    /// <summary>
    /// Advances only the foreign set and leaves the base row in place. When the foreign set runs
    /// out, it is disposed and dropped, and eof stays true from then on. When there is no foreign
    /// set at all, the first call already returns false.
    /// </summary>
    public override bool Read()
    {
      if (!eof && foreignResultSet != null)
      {
        if (foreignResultSet.Read())
        {
          return true;
        }

        foreignResultSet.Dispose();
        foreignResultSet = null;
      }
      
      eof = true;
      return false;
    }

    /// <summary>
    /// Follows the same steps as Read, awaiting the foreign set's ReadAsync with the caller's
    /// token.
    /// </summary>
    public override async Task<bool> ReadAsync(CancellationToken cancellationToken = default)
    {
      if (!eof && foreignResultSet != null)
      {
        if (await foreignResultSet.ReadAsync(cancellationToken).ConfigureAwait(false))
        {
          return true;
        }

        foreignResultSet.Dispose();
        foreignResultSet = null;
      }
      
      eof = true;
      return false;
    }

    /// <summary>
    /// Resolves column i. On first use it looks up the field's alias in the foreign set, or the
    /// field's name if the alias is empty, caches the match and rewrites i to the foreign ordinal.
    /// A column the foreign set lacks is cached as the base set at the same ordinal. For example,
    /// if field 2 has alias Id and the foreign set holds Id at ordinal 0, the map stores 2 to
    /// (foreign, 0), and the caller then reads ordinal 0 of the foreign set.
    /// </summary>
    IResultSet GetResultSet(ref int i)
    {
      int propIndex;
      if (!resultSetMap.ContainsKey(i)) {
        // Without a foreign set nothing is cached, so every call falls back to the base set with i
        // unchanged.
        if (foreignResultSet != null) {
          if (foreignResultSet.TryGetOrdinal(!string.IsNullOrEmpty(FieldsInfo[i].Alias) ? FieldsInfo[i].Alias : FieldsInfo[i].Name, out propIndex)) {
            resultSetMap.Add(i, new KeyValuePair<IResultSet, int>(foreignResultSet, propIndex));
            i = propIndex;
            return foreignResultSet;
          } else {
            resultSetMap.Add(i, new KeyValuePair<IResultSet, int>(baseResultSet, i));
            return baseResultSet;
          }
        }
        else
          return baseResultSet;
      }

      // A cached entry skips the name lookup and returns the stored set and ordinal.
      KeyValuePair<IResultSet, int> match = resultSetMap[i];
      i = match.Value;
      return match.Key;
    }

    /// <summary>
    /// Each getter passes i by reference so that GetResultSet can substitute the ordinal of the
    /// chosen set before the call is forwarded.
    /// </summary>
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

    public override bool IsDBNull(int i)
    {
      IResultSet rs = GetResultSet(ref i);
      // A set that is already at its end reports the value as null instead of reading it.
      return rs.Eof || rs.IsDBNull(i);
    }

    #endregion
  }

}
