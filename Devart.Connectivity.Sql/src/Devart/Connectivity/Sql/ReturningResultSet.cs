/*
 * Produces rows by running a select operation once per key set from a bulk parameter source. Each
 * Read or ReadAsync disposes the previous inner result, advances the keys and executes the select
 * with them. It stops on the first key set whose result yields a row, and that row is served
 * through the typed getters, which forward to the inner result. Eof turns true only when the keys
 * are exhausted. Dispose releases the select operation and the current inner result.
 */
using System;

using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public class ReturningResultSet : ResultSetBase
  {
    private IMetadataObject mdObject;
    private IOperation selectOperation;
    private IBulkParameters primaryKeys;
    private IResultSet currentResultSet;
    /// <summary>
    /// Starts false, so HasRows reports true before any Read, even when no key set will produce a
    /// row.
    /// </summary>
    private bool eof;

    public ReturningResultSet(IMetadataObject mdObject, FieldInfoCollection fields, IOperation selectOperation, IBulkParameters primaryKeys, int recordsAffected = 0)
      :
      base(fields, recordsAffected)
    {
      this.mdObject = mdObject;
      this.primaryKeys = primaryKeys;
      this.selectOperation = selectOperation;
    }

    /// <summary>
    /// primaryKeys is not disposed here, so whoever supplied it stays responsible for it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (selectOperation != null)
          selectOperation.Dispose();
        if (currentResultSet != null)
          currentResultSet.Dispose();
        selectOperation = null;
        currentResultSet = null;
      }
      base.Dispose(disposing);
    }

    public override bool Eof
    {
      get { return eof; }
    }

    public override bool HasRows
    {
      get { return !eof; }
    }

    /// <summary>
    /// Trace with key sets A, B and C, where A matches nothing: the first pass executes for A and
    /// its Read fails, so the loop advances to B and returns true on B's first row. The next call
    /// disposes B's result and moves to C, so at most one row per key set is returned.
    /// </summary>
    public override bool Read()
    {
      do
      {
        if (currentResultSet != null)
          currentResultSet.Dispose();

        if (!primaryKeys.Next())
        {
          eof = true;
          return false;
        }
        else
          currentResultSet = selectOperation.Execute(primaryKeys);
      } while (!currentResultSet.Read());

      return true;
    }

    public override async System.Threading.Tasks.Task<bool> ReadAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
      do
      {
        if (currentResultSet != null)
          currentResultSet.Dispose();

        // Same loop as Read; ConfigureAwait(false) lets continuations run without the caller's
        // synchronization context.
        if (!await primaryKeys.NextAsync(cancellationToken).ConfigureAwait(false))
        {
          eof = true;
          return false;
        }
        else
          currentResultSet = await selectOperation.ExecuteAsync(primaryKeys, cancellationToken).ConfigureAwait(false);
      } while (!await currentResultSet.ReadAsync(cancellationToken).ConfigureAwait(false));

      return true;
    }

    /// <summary>
    /// The getters are meaningful only after Read or ReadAsync returned true; before the first call
    /// currentResultSet is null.
    /// </summary>
    public override bool GetBoolean(int i)
    {
      return currentResultSet.GetBoolean(i);
    }

    public override DateTime GetDateTime(int i)
    {
      return currentResultSet.GetDateTime(i);
    }

    public override byte GetByte(int i)
    {
      return currentResultSet.GetByte(i);
    }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      return currentResultSet.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
    }

    public override char GetChar(int i)
    {
      return currentResultSet.GetChar(i);
    }

    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      return currentResultSet.GetChars(i, fieldoffset, buffer, bufferoffset, length);
    }

    public override decimal GetDecimal(int i)
    {
      return currentResultSet.GetDecimal(i);
    }

    public override double GetDouble(int i)
    {
      return currentResultSet.GetDouble(i);
    }

    public override float GetFloat(int i)
    {
      return currentResultSet.GetFloat(i);
    }

    public override Guid GetGuid(int i)
    {
      return currentResultSet.GetGuid(i);
    }

    public override short GetInt16(int i)
    {
      return currentResultSet.GetInt16(i);
    }

    public override int GetInt32(int i)
    {
      return currentResultSet.GetInt32(i);
    }

    public override long GetInt64(int i)
    {
      return currentResultSet.GetInt64(i);
    }

    public override string GetString(int i)
    {
      return currentResultSet.GetString(i);
    }

    public override object GetValue(int i)
    {
      return currentResultSet.GetValue(i);
    }

    public override bool IsDBNull(int i)
    {
      return currentResultSet.IsDBNull(i);
    }
  }
}
