/*
 * Joins the rows of a base result set with rows produced by a list of operations that run once per
 * base row, and exposes the combined row through one reader. For each base row, the link key
 * values are copied into a shared parameters object under names with the @p_ prefix. Each
 * operation then runs in turn with those parameters, and its rows are returned one by one before
 * the next operation runs; after the last operation the next base row is read. Column reads go
 * through GetResultSet, which maps a column index of this reader to either the current foreign
 * result set or the base one and caches that mapping. Read and ReadAsync hold the same steps and
 * share all position state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
  /// <summary>
  /// Provides a foreign key reader for master-detail related data providers.
  /// </summary>
  public class AggregateResultSet : ResultSetBase
  {
    public const string ChildrenParamPrefix = "@p_";
    /// <summary>
    /// Foreign rows returned so far, compared against Limit; rows from the first-row shortcut, or
    /// rows returned in outer join mode without a foreign row, are not counted.
    /// </summary>
    private ulong total;

    private IMetadataObject mdObject;
    private IResultSet baseResultSet;
    /// <summary>
    /// Run in array order for each base row, each with the same parameters object.
    /// </summary>
    private IOperation[] operations;
    private IParameters parameters;
    /// <summary>
    /// Result set of the operation being read; null between operations or after an ignored join
    /// error.
    /// </summary>
    private IResultSet foreignResultSet;
    /// <summary>
    /// Base-set fields resolved in the constructor from the link key names.
    /// </summary>
    private List<FieldInfo> linkKeyFields;
    /// <summary>
    /// Maps a column index of this reader to the result set holding it and the ordinal there;
    /// filled lazily by GetResultSet.
    /// </summary>
    private Dictionary<int, KeyValuePair<IResultSet, int>> resultSetMap;
    private bool ignoreJoinError;
    private bool outerJoinMode;
    private bool findJustFirstRow;
    /// <summary>
    /// Set by the first-row shortcut so the next read reports end of data.
    /// </summary>
    private bool stopReading;
    private bool eof;
    /// <summary>
    /// Index of the next operation to run; -1 before the first read and operations.Length after the
    /// last one, both of which make the next read advance the base set.
    /// </summary>
    private int operationIndex;
    
    /// <summary>
    /// Maximum number of counted foreign rows; null means no limit. With Limit 2, the read after
    /// two counted rows returns false.
    /// </summary>
    public int? Limit { get; set; }

    public AggregateResultSet(IMetadataObject mdObject, FieldInfoCollection fields, IResultSet baseResultSet,
        string[] linkKeyFields, IOperation[] operations, IParameters parameters, bool ignoreJoinError = false,
        bool outerJoinMode = false, bool findJustFirstRow = false, int recordsAffected = 0) : base(fields, recordsAffected)
    {
      this.mdObject = mdObject;
      this.parameters = parameters;
      this.operations = operations;
      this.baseResultSet = baseResultSet;
      this.linkKeyFields = new List<FieldInfo>();
      // Each name is matched case-insensitively against the base fields; First throws
      // InvalidOperationException when a name is missing, so every link key must exist in the base
      // result set.
      foreach (var aggregateKeyField in linkKeyFields)
      {
        var aliasBaseResultSet = baseResultSet.FieldsInfo.First(f =>
          string.Equals(f.Name, aggregateKeyField, StringComparison.InvariantCultureIgnoreCase));
        this.linkKeyFields.Add(aliasBaseResultSet);
      }
      this.resultSetMap = new Dictionary<int, KeyValuePair<IResultSet, int>>();
      this.ignoreJoinError = ignoreJoinError;
      this.outerJoinMode = outerJoinMode;
      this.findJustFirstRow = findJustFirstRow;
      // Makes the first read fetch the first base row before any operation runs.
      this.operationIndex = -1;
    }

    /// <summary>
    /// Disposes every operation and both result sets, then drops all references.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (operations != null)
        {
          foreach (var operation in operations)
            operation.Dispose();
        }

        baseResultSet?.Dispose();
        foreignResultSet?.Dispose();
        
        operations = null;
        baseResultSet = null;
        foreignResultSet = null;
        linkKeyFields = null;
        resultSetMap = null;
      }

      base.Dispose(disposing);
    }

    public override bool Eof => eof;

    /// <summary>
    /// Stays true until a read reaches the end, whether or not any row was found.
    /// </summary>
    public override bool HasRows => !eof;

    public override async Task<bool> ReadAsync(CancellationToken cancellationToken = default)
    {
      // Checked first so that a reached limit or the first-row shortcut ends reading without
      // touching either source set.
      if (stopReading || Limit != null && total >= (ulong) Limit.Value)
      {
        eof = true;
        return false;
      }

      // Continue with the current operation's rows while it has any; once exhausted it is disposed
      // and the loop moves on.
      if (foreignResultSet != null)
      {
        if (await foreignResultSet.ReadAsync(cancellationToken).ConfigureAwait(false))
        {
          ++total;
          return true;
        }

        foreignResultSet.Dispose();
        foreignResultSet = null;
      }

      var stop = false;
      do
      {
        // Once every operation has run for the current base row, or none has yet, the next base
        // row is read and its key values are written into the parameters, read by alias when the
        // field has one. With two operations and base rows A and B the order is op0(A), op1(A),
        // op0(B), op1(B), then end.
        if (operationIndex == -1 || operationIndex >= operations.Length)
        {
          operationIndex = 0;
          if (!await baseResultSet.ReadAsync(cancellationToken).ConfigureAwait(false))
          {
            eof = true;
            return false;
          }

          foreach (var field in linkKeyFields)
            parameters[ChildrenParamPrefix + field.Name].Value =
              baseResultSet.GetValue(baseResultSet.GetOrdinal(
                !string.IsNullOrEmpty(field.Alias) ? field.Alias : field.Name));
        }

        try
        {
          foreignResultSet?.Dispose();
          foreignResultSet = null;
          foreignResultSet = await operations[operationIndex].ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);
          // The new foreign set replaces the old one in every cached mapping not pointing at the
          // base set, keeping the cached ordinal, so a column resolved against an earlier
          // operation's result is read at the same position in the next one.
          foreach (var map in resultSetMap.ToList())
          {
            if (!ReferenceEquals(map.Value.Key, baseResultSet))
              resultSetMap[map.Key] = new KeyValuePair<IResultSet, int>(foreignResultSet, map.Value.Value);
          }

          // Returns the first row of the first operation that has rows, then reading stops for
          // good.
          if (findJustFirstRow && foreignResultSet.HasRows)
          {
            await foreignResultSet.ReadAsync(cancellationToken).ConfigureAwait(false);
            stopReading = true;
            break;
          }

          // stop is true when the operation yielded no rows; unless outerJoinMode is on, the loop
          // then tries the next operation or base row.
          stop = (foreignResultSet == null) || !await foreignResultSet.ReadAsync(cancellationToken).ConfigureAwait(false);
          
          if (foreignResultSet != null && !stop)
            ++total;
        }
        catch (Exception ex)
        {
          // A fatal connector error is always rethrown; other errors are swallowed only with
          // ignoreJoinError, leaving no foreign set so the loop skips to the next operation.
          if (ex is ConnectorException && ((ConnectorException) ex).IsFatal)
            throw;

          if (ignoreJoinError)
            foreignResultSet = null;
          else throw;
        }
        finally
        {
          // Runs even after an error so a failing operation is not retried for the same base row.
          operationIndex++;
        }
      } while ((foreignResultSet == null || stop) && !outerJoinMode);

      // Reached with a foreign row current or, in outerJoinMode, after one attempt even with an
      // empty or null foreign set, in which case only the base row's values are available.
      return true;
    }

    /// <summary>
    /// Synchronous twin of ReadAsync with the same steps and shared state.
    /// </summary>
    public override bool Read()
    {
      if (stopReading || Limit != null && total >= (ulong) Limit.Value)
      {
        eof = true;
        return false;
      }

      if (foreignResultSet != null)
      {
        if (foreignResultSet.Read())
        {
          ++total;
          return true;
        }

        foreignResultSet.Dispose();
        foreignResultSet = null;
      }

      bool stop = false;
      do
      {
        if (operationIndex == -1 || operationIndex >= operations.Length)
        {
          operationIndex = 0;
          if (!baseResultSet.Read())
          {
            eof = true;
            return false;
          }

          foreach (var field in linkKeyFields)
            parameters[ChildrenParamPrefix + field.Name].Value =
              baseResultSet.GetValue(baseResultSet.GetOrdinal(
                !string.IsNullOrEmpty(field.Alias) ? field.Alias : field.Name));
        }

        try
        {
          foreignResultSet?.Dispose();
          foreignResultSet = null;
          foreignResultSet = operations[operationIndex].Execute(parameters);
          foreach (var map in resultSetMap.ToList())
          {
            if (!ReferenceEquals(map.Value.Key, baseResultSet))
              resultSetMap[map.Key] = new KeyValuePair<IResultSet, int>(foreignResultSet, map.Value.Value);
          }

          if (findJustFirstRow && foreignResultSet.HasRows)
          {
            foreignResultSet.Read();
            stopReading = true;
            break;
          }

          stop = (foreignResultSet == null) || !foreignResultSet.Read();

          if (foreignResultSet != null && !stop)
            ++total;
        }
        catch (Exception ex)
        {
          if (ex is ConnectorException && ((ConnectorException) ex).IsFatal)
            throw;

          if (ignoreJoinError)
            foreignResultSet = null;
          else throw;
        }
        finally
        {
          operationIndex++;
        }
      } while ((foreignResultSet == null || stop) && !outerJoinMode);

      return true;
    }

    /// <summary>
    /// Resolves column i of this reader to the result set holding it and rewrites i to the ordinal
    /// there. An uncached column is looked up by alias, else name, in the current foreign set: a
    /// match is cached as foreign, otherwise it is cached as base with i unchanged. With no foreign
    /// set the base set is returned uncached, so the column can still bind to a foreign set later.
    /// </summary>
    private IResultSet GetResultSet(ref int i)
    {
      if (!resultSetMap.ContainsKey(i))
      {
        if (foreignResultSet != null)
        {
          var ai = i;
          if (foreignResultSet.TryGetOrdinal(!string.IsNullOrEmpty(this.FieldsInfo[i].Alias)
            ? this.FieldsInfo[i].Alias
            : this.FieldsInfo[i].Name, out ai))
          {
            resultSetMap.Add(i, new KeyValuePair<IResultSet, int>(foreignResultSet, ai));
            i = ai;
            return foreignResultSet;
          }
          else
          {
            resultSetMap.Add(i, new KeyValuePair<IResultSet, int>(this.baseResultSet, i));
            return this.baseResultSet;
          }
        }

        return this.baseResultSet;
      }
      else
      {
        // Its result set may have been swapped to a newer foreign set by a read.
        var pair = resultSetMap[i];
        i = pair.Value;
        return pair.Key;
      }
    }

    /// <summary>
    /// Every getter delegates through GetResultSet, so i is an index of this reader, not of the
    /// underlying sets.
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
      // An exhausted source set, such as an empty foreign set kept in outer join mode, reads as
      // null instead of being asked for a value.
      var rs = GetResultSet(ref i);
      return (rs.Eof || rs.IsDBNull(i));
    }
  }
}
