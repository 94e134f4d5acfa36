/*
 * Wraps an existing IResultSet. The constructor gives the base class the inner set's field
 * metadata together with a separately supplied record count. Every row movement, row-state query
 * and typed value read is then forwarded unchanged to the inner set. The wrapper owns the inner
 * set and disposes of it along with itself.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// Hands on the rows of another result set under a record count of its own. PreviewMode marks the
  /// rows a PREVIEW: statement would change, read instead of changed.
  /// </summary>
  public class ResultSetWrapper : ResultSetBase
  {
    /// <summary>
    /// Not readonly because Dispose sets it to null after disposing the inner set.
    /// </summary>
    private IResultSet inner;

    /// <summary>
    /// inner must be non-null: inner.FieldsInfo is read in the base call before the field is
    /// assigned.
    /// </summary>
    public ResultSetWrapper(IResultSet inner, int recordsAffected, bool previewMode = false)
      : base(inner.FieldsInfo, recordsAffected)
    {
      this.inner = inner;
      PreviewMode = previewMode;
    }

    public bool PreviewMode { get; private set; }

    public IResultSet InnerResultSet
    {
      get { return inner; }
    }

    /// <summary>
    /// The wrapper keeps no cursor of its own, so Eof, HasRows and every getter reflect the row the
    /// inner set is on.
    /// </summary>
    public override bool Read()
    {
      return inner.Read();
    }

    public override Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      return inner.ReadAsync(cancellationToken);
    }

    public override bool Eof
    {
      get { return inner.Eof; }
    }

    public override bool HasRows
    {
      get { return inner.HasRows; }
    }

    public override Type GetFieldType(int i)
    {
      return inner.GetFieldType(i);
    }

    /// <summary>
    /// Column index i is passed through as is, so range checks and type conversions are left to the
    /// inner result set.
    /// </summary>
    public override bool GetBoolean(int i) { return inner.GetBoolean(i); }

    public override byte GetByte(int i) { return inner.GetByte(i); }

    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return inner.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }

    public override char GetChar(int i) { return inner.GetChar(i); }

    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return inner.GetChars(i, fieldoffset, buffer, bufferoffset, length); }

    public override DateTime GetDateTime(int i) { return inner.GetDateTime(i); }

    public override decimal GetDecimal(int i) { return inner.GetDecimal(i); }

    public override double GetDouble(int i) { return inner.GetDouble(i); }

    public override float GetFloat(int i) { return inner.GetFloat(i); }

    public override Guid GetGuid(int i) { return inner.GetGuid(i); }

    public override short GetInt16(int i) { return inner.GetInt16(i); }

    public override int GetInt32(int i) { return inner.GetInt32(i); }

    public override long GetInt64(int i) { return inner.GetInt64(i); }

    public override string GetString(int i) { return inner.GetString(i); }

    public override object GetValue(int i) { return inner.GetValue(i); }

    public override bool IsDBNull(int i) { return inner.IsDBNull(i); }

    /// <summary>
    /// Only a disposing call releases inner. The null check means a second Dispose skips it, while
    /// base.Dispose runs on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && inner != null)
      {
        inner.Dispose();
        inner = null;
      }
      base.Dispose(disposing);
    }
  }
}
