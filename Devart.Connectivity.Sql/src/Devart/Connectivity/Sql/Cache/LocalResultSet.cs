/*
 * Wraps a data reader from the local cache and exposes its current row through the result-set base
 * class, tracking end of data itself. Read or ReadAsync must move to a row before any getter is
 * called. Most typed getters pass straight to the reader. GetDecimal parses the column's text
 * form, and GetValue and GetDateTime use each column's DbType from FieldsInfo to reshape time
 * values and set the DateTimeKind of date-time values. Dispose closes the reader, which this class
 * owns.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using Devart.Connectivity.Sql;

namespace Devart.Connectivity.Sql.Cache
{
  /// <summary>
  /// Provides row-based access to records read from a local data reader.
  /// </summary>
  
  public class LocalResultSet : ResultSetBase
  {
    /// <summary>
    /// Set by Read and ReadAsync to the inverse of their result, so it is false before the first
    /// read and becomes true once the reader runs out of rows.
    /// </summary>
    private bool eof;
    /// <summary>
    /// Owned by this instance and set to null in Dispose, so a second Dispose skips the Close call.
    /// </summary>
    private DbDataReader reader;
    /// <summary>
    /// Chooses the DateTimeKind that ConvertDateTime stamps on non-date, non-time values: Utc when
    /// true, Local when false.
    /// </summary>
    private bool utcDates;

    // *** Constructors ***

    /// <summary>
    /// Initializes a new instance of the <see cref="T:LocalResultSet"/> class.
    /// </summary>
    /// <param name="reader">Store data.</param>
    /// <param name="fields">Specifies information about the result set fields.</param>
    /// <param name="utcDates">Marks <see cref="T:System.DateTime"/> values as UTC.</param>
    public LocalResultSet(DbDataReader reader, FieldInfoCollection fields, bool utcDates)
      : base(fields, reader.RecordsAffected <= 0 ? 0 : reader.RecordsAffected)
    {
      // The base constructor gets RecordsAffected clamped at zero, so the -1 a reader reports for
      // a plain query becomes 0.
      this.reader = reader;
      this.utcDates = utcDates;
    }

    // *** Protected methods ***

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:LocalResultSet"/> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // The reader is closed before the base class disposes.
      if (reader != null) {
        reader.Close();
        reader = null;
      }
      base.Dispose(disposing);
    }

    // *** Properties ***
    public override bool HasRows
    {
      // Asks the reader directly, so the answer does not depend on how far reading has gone.
      get { return reader.HasRows; }
    }
    public override bool Eof {
      // Reports the flag from the last Read or ReadAsync call; it stays false until a read fails
      // to find a row.
      get { return eof; }
    }

    // *** Methods ***

    /// <summary>
    /// Advances the reader to the next row of data.
    /// </summary>
    /// <returns>true, if data exists; otherwise, false.</returns>
    public override bool Read()
    {
      // Storing the inverse lets Eof report the state without another call to the reader.
      eof = !reader.Read();
      return !eof;
    }
    public override async Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      // The continuation does not need the caller's context. If cancellation throws, eof keeps its
      // previous value.
      eof = !await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
      return !eof;
    }
    /// <summary>
    /// Gets the value of the specified column as a Boolean.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override bool GetBoolean(int i)
    {
      // This getter and the others up to GetString return the reader's value unchanged; only
      // GetDecimal, GetValue and GetDateTime add conversion.
      return reader.GetBoolean(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a byte.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override byte GetByte(int i)
    {
      return reader.GetByte(i);
    }

    /// <summary>
    /// Reads a stream of bytes from the specified column offset into the buffer as an array, starting at the given buffer offset.
    /// </summary>
    /// <param name="i">The zero-based column ordinal.</param>
    /// <param name="fieldOffset">The index within the field from which to begin the read operation.</param>
    /// <param name="buffer">The buffer into which to read the stream of bytes.</param>
    /// <param name="bufferoffset">The index for buffer to begin the read operation.</param>
    /// <param name="length">The maximum length to copy into the buffer.</param>
    /// <returns>The actual number of bytes read.</returns>
    public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      return reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
    }

    /// <summary>
    /// Gets the value of the specified column as a single character.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override char GetChar(int i)
    {
      return reader.GetChar(i);
    }

    /// <summary>
    /// Reads a stream of characters from the specified column offset into the buffer as an array, starting at the given buffer offset.
    /// </summary>
    /// <param name="i">The zero-based column ordinal.</param>
    /// <param name="fieldoffset">The index within the row from which to begin the read operation.</param>
    /// <param name="buffer">The buffer into which to copy the data.</param>
    /// <param name="bufferoffset">The index for buffer to begin the read operation.</param>
    /// <param name="length">The maximum length to copy into the buffer.</param>
    /// <returns>The actual number of bytes read.</returns>
    public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
    {
      return reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
    }

    /// <summary>
    /// Gets the value of the specified column as a <see cref="T:System.Decimal"/> object.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override decimal GetDecimal(int i)
    {
      // The value is read as text and parsed, so its format decides the path. A comma sends it to
      // current-culture parsing with NumberStyles.Any, so the result depends on that culture's
      // separators. An e in either case sends "1.5E3" to invariant exponent parsing, giving 1500.
      // Anything else, such as "12.5", goes to Convert.ToDecimal with the invariant culture,
      // giving 12.5.
      string v = reader.GetString(i);
      if (v.IndexOf(",", StringComparison.InvariantCultureIgnoreCase) != -1)
        return Decimal.Parse(v, NumberStyles.Any, CultureInfo.CurrentCulture);
      else if ((v.IndexOf("e", StringComparison.InvariantCultureIgnoreCase) != -1) || v.IndexOf("E", StringComparison.InvariantCultureIgnoreCase) != -1)
        return Decimal.Parse(v, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
      else
        return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gets the value of the specified column as a double-precision floating-point number.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override double GetDouble(int i)
    {
      return reader.GetDouble(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a single-precision floating-point number.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override float GetFloat(int i)
    {
      return reader.GetFloat(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a globally unique identifier (GUID).
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override Guid GetGuid(int i)
    {
      return reader.GetGuid(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a 16-bit signed integer.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override Int16 GetInt16(int i)
    {
      return reader.GetInt16(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a 32-bit signed integer.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override Int32 GetInt32(int i)
    {
      return reader.GetInt32(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a 64-bit signed integer.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override Int64 GetInt64(int i)
    {
      return reader.GetInt64(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a string.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override string GetString(int i)
    {
      return reader.GetString(i);
    }

    /// <summary>
    /// Gets the value of the specified column as a type.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override object GetValue(int i)
    {
      // The value comes from the reader, and the column's DbType in FieldsInfo then decides how it
      // is reshaped.
      var value = reader.GetValue(i);
      // A TimeSpan from a Time, Date or DateTime column is turned into a DateTime by parsing its
      // string form as UTC. For example, 13:45:00 parses as today's date at 13:45 with Kind Utc,
      // because a time-only string takes the current date.
      if ((value is TimeSpan) && ((FieldsInfo[i].DbType == DbType.Time || FieldsInfo[i].DbType == DbType.Date) || FieldsInfo[i].DbType == DbType.DateTime))
        value = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
      // For a Time column only the time of day is kept, so 13:45 becomes 0001-01-01 13:45 with
      // Kind Utc. Any other value (a null, or a string) is left as it is.
      if (FieldsInfo[i].DbType == DbType.Time && value is DateTime)
        value = new DateTime(((DateTime)value).TimeOfDay.Ticks, DateTimeKind.Utc);
      // Values of Date and Time columns are returned as they are. Any other DateTime value has its
      // Kind set by ConvertDateTime.
      if (value is DateTime && FieldsInfo[i].DbType != DbType.Date && FieldsInfo[i].DbType != DbType.Time)
        return ConvertDateTime((DateTime)value);
      return value;
    }

    /// <summary>
    /// Gets the value of the specified column as a <see cref="T:DateTime"/> object.
    /// </summary>
    /// <param name="i">The zero-based index of the column.</param>
    /// <returns>The value of the specified column.</returns>
    public override DateTime GetDateTime(int i)
    {
      // Unlike GetValue, this does not handle TimeSpan values and does not strip the date from
      // Time columns; it only sets the Kind for columns other than Date and Time.
      DateTime dt = reader.GetDateTime(i);
      if (FieldsInfo[i].DbType != DbType.Date && FieldsInfo[i].DbType != DbType.Time)
        return ConvertDateTime(dt);
      else
        return dt;
    }

    /// <summary>
    /// Converts <see cref="T:DateTime"/> value.
    /// </summary>
    /// <param name="dt">UTC <see cref="T:DateTime"/> value.</param>
    /// <returns>Converted value of the <see cref="T:DateTime"/> object.</returns>
    protected DateTime ConvertDateTime(DateTime dt)
    {
      // Only the Kind changes and the ticks stay the same, so no time-zone shift is made. With
      // utcDates false, 10:00 stays 10:00 but is marked Local.
      return utcDates ? new DateTime(dt.Ticks, DateTimeKind.Utc) : new DateTime(dt.Ticks, DateTimeKind.Local);
    }

    /// <summary>
    /// Determines whether a column value is a missing value.
    /// </summary>
    /// <param name="i">The zero-based column to be retrieved.</param>
    /// <returns><b>true</b> if the value of the specified column is a missing value; otherwise, <b>false</b>.</returns>
    public override bool IsDBNull(int i)
    {
      // Passed straight to the reader. Callers can check it before using getters such as
      // GetDecimal or GetDateTime, which read the value directly.
      return reader.IsDBNull(i);
    }

  }
}
