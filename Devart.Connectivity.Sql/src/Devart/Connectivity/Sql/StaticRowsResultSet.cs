/*
 * Serves the rows of a StaticRowsQuery as a forward-only reader. The constructor formats the query
 * with the parameters once and keeps the resulting list of name-to-value maps. index is the cursor
 * and starts at -1, before the first row. Read moves it forward, GetValue looks up a value in the
 * current row by the field's name, and each typed getter converts that value with the invariant
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity.Sql
{
  /// <summary>
  /// The rows of a StaticRowsQuery, its placeholders filled from the parameters; a column is read by
  /// the name of its field, and a value the row lacks reads as NULL.
  /// </summary>
  public class StaticRowsResultSet : ResultSetBase
  {
    private readonly List<Dictionary<string, object>> rows;
    private int index = -1;

    public StaticRowsResultSet(StaticRowsQuery query, FieldInfoCollection fields, IParameters parameters)
      : base(fields, 0)
    {
      // The cast needs Format to return a List of dictionaries; any other result type throws
      // InvalidCastException here.
      rows = (List<Dictionary<string, object>>)query.Format(parameters);
    }

    public override bool Eof
    {
      get { return index >= rows.Count; }
    }

    public override bool HasRows
    {
      get { return rows.Count > 0; }
    }

    public override bool Read()
    {
      // index stops at rows.Count, so calls after the end keep returning false. Example: with two
      // rows, Read returns true, true, false, false.
      if (index < rows.Count)
        index++;
      return index < rows.Count;
    }

    public override Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      // Cancellation is checked only once, before the read, which itself runs synchronously.
      cancellationToken.ThrowIfCancellationRequested();
      return Task.FromResult(Read());
    }

    public override object GetValue(int i)
    {
      if (index < 0 || index >= rows.Count)
        throw new InvalidOperationException("No current row.");
      object value;
      // A missing key and a stored null both read as DBNull.Value.
      if (rows[index].TryGetValue(FieldsInfo[i].Name, out value) && value != null)
        return value;
      return DBNull.Value;
    }

    public override bool IsDBNull(int i)
    {
      return GetValue(i) is DBNull;
    }

    public override bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i), CultureInfo.InvariantCulture); }

    public override byte GetByte(int i) { return Convert.ToByte(GetValue(i), CultureInfo.InvariantCulture); }

    public override char GetChar(int i) { return Convert.ToChar(GetValue(i), CultureInfo.InvariantCulture); }

    public override DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i), CultureInfo.InvariantCulture); }

    public override decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i), CultureInfo.InvariantCulture); }

    public override double GetDouble(int i) { return Convert.ToDouble(GetValue(i), CultureInfo.InvariantCulture); }

    public override float GetFloat(int i) { return Convert.ToSingle(GetValue(i), CultureInfo.InvariantCulture); }

    public override Guid GetGuid(int i)
    {
      object value = GetValue(i);
      // A value that is not already a Guid is formatted as a string and parsed.
      return value is Guid ? (Guid)value : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    public override short GetInt16(int i) { return Convert.ToInt16(GetValue(i), CultureInfo.InvariantCulture); }

    public override int GetInt32(int i) { return Convert.ToInt32(GetValue(i), CultureInfo.InvariantCulture); }

    public override long GetInt64(int i) { return Convert.ToInt64(GetValue(i), CultureInfo.InvariantCulture); }

    public override string GetString(int i) { return Convert.ToString(GetValue(i), CultureInfo.InvariantCulture); }
  }
}
