/*
 * Exposes the generated key values of an INSERT as a one-column result set, with one row per value
 * passed to the constructor. Read steps through the array, and every getter first checks that
 * reading has not ended and that the column index is 0.
 */
using System;

namespace Devart.Connectivity {
  /// <summary>
  /// Represents a result of execution of INSERT operation, which contains a value of autoincrement field.
  /// </summary>
  public sealed class IdResultSet<T> : ResultSetBase {
    bool eof;
    int position;
    T currentValue;
    /// <summary>
    /// Row values in read order; an empty array gives HasRows false and a first Read that returns
    /// false.
    /// </summary>
    T[] idValues;

    public IdResultSet(FieldInfoCollection fields, int recordsAffected, params T[] idValues)
      : base(fields, recordsAffected) {
      this.idValues = idValues;
    }

    public override bool Eof {
      get { return eof; }
    }

    public override bool HasRows {
      get { return idValues.Length > 0; }
    }

    /// <summary>
    /// Eof turns true only when Read runs past the last value or the set is disposed; position is
    /// never reset, so the values can be read once.
    /// </summary>
    public override bool Read() {
      if (position < idValues.Length) {
        currentValue = idValues[position++];
        return true;
      } else {
        eof = true;
        return false;
      }
    }

    protected override void Dispose(bool disposing) {
      eof = true;
      base.Dispose(disposing);
    }

    public override string GetString(int i) {
      CheckState(i);
      return currentValue.ToString();
    }

    public override Guid GetGuid(int i) {
      CheckState(i);
      // Goes through object because a generic T cannot be cast to Guid directly; it throws
      // InvalidCastException unless T holds a Guid.
      return (Guid)(object)currentValue;
    }

    public override object GetValue(int i) {
      CheckState(i);
      return currentValue;
    }

    public override int GetInt32(int i) {
      CheckState(i);
      return Convert.ToInt32(currentValue);
    }

    public override long GetInt64(int i) {
      CheckState(i);
      return Convert.ToInt64(currentValue);
    }

    public override bool IsDBNull(int i) {
      CheckState(i);
      return (currentValue == null) || (currentValue is DBNull);
    }

    /// <summary>
    /// Throws InvalidOperationException after the end or Dispose, and IndexOutOfRangeException for
    /// any index except 0.
    /// </summary>
    void CheckState(int i) {
      if (eof)
        throw new InvalidOperationException();
      if (i != 0)
        throw new IndexOutOfRangeException();
    }
  }
}
