/*
 * Exposes an array of key values as a one-column result set with one value per row. Read walks the
 * array by position, and the getters return the current value at column 0. Dispose marks the set
 * as ended, so later value reads throw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
  /// <summary>
  /// Provides access to object keys.
  /// </summary>
  public sealed class IdResultSet<T> : ResultSetBase
  {
    private bool eof;
    private int position;
    private T currentValue;

    private T[] idValues;

    public IdResultSet(FieldInfoCollection fields, int recordsAffected, params T[] idValues) : base(fields, recordsAffected)
    {
      this.idValues = idValues;
    }

    public override bool Eof
    {
      get { return eof; }
    }

    /// <summary>
    /// Reflects the array length, not the read position, so it stays true after every row was read.
    /// </summary>
    public override bool HasRows => this.idValues.Length != 0;

    public override bool Read()
    {
      if (position < this.idValues.Length)
      {
        // Before the first Read, currentValue holds default(T).
        currentValue = this.idValues[position++];
        return true;
      }
      eof = true;
      return false;
    }
    
    public override async Task<bool> ReadAsync(CancellationToken cancellationToken = default)
    {
      // Runs the synchronous Read on the thread pool.
      return await Task.Run(() => Read(), cancellationToken);
    }

    protected override void Dispose(bool disposing)
    {
      eof = true;
      base.Dispose(disposing);
    }

    public override string GetString(int i)
    {
      CheckState(i); 
      return currentValue.ToString();
    }

    public override Guid GetGuid(int i)
    {
      // Succeeds only when T is Guid; any other type throws InvalidCastException from the unboxing
      // cast.
      CheckState(i); return (Guid) (object) currentValue;
    }

    public override object GetValue(int i)
    {
      CheckState(i); return currentValue;
    }

    public override int GetInt32(int i)
    {
      CheckState(i); return Convert.ToInt32(currentValue);
    }

    public override long GetInt64(int i)
    {
      CheckState(i); return Convert.ToInt64(currentValue);
    }

    public override bool IsDBNull(int i)
    {
      CheckState(i);
      return currentValue == null || currentValue is DBNull;
    }

    /// <summary>
    /// Throws InvalidOperationException after the end or disposal, and IndexOutOfRangeException for
    /// any column other than 0.
    /// </summary>
    private void CheckState(int i)
    {
      if (eof) throw new InvalidOperationException();
      if (i != 0) throw new IndexOutOfRangeException();
    }
  }

}
