/*
 * Wraps the result set of a batch operation and mixes failed rows in with the rows that succeeded.
 * The error dictionary maps a row index to an error message, and each listed index becomes an
 * extra row whose data columns read as null. A trailing string column named "$$error$$" holds that
 * row's message. Read advances its own row counter, serving error rows itself and passing the
 * other rows on to the inner set. Column metadata, properties and disposal come from or are passed
 * on to the inner set.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Devart.Connectivity {

  public class BulkOperationResultSet : IResultSet {
    /// <summary>
    /// Name of the appended error column; lookups by this name always resolve to the last ordinal.
    /// </summary>
    protected const string BatchRowReportErrorField = "$$error$$";

    protected IResultSet inner;
    /// <summary>
    /// Zero-based row index mapped to an error message; it may be null, which means no error rows.
    /// </summary>
    protected readonly Dictionary<int, string> errorRows;
    protected readonly int recordsAffected;
    /// <summary>
    /// Successful rows plus error rows; for example, 3 affected rows and 1 error entry make 4 rows.
    /// </summary>
    protected readonly int totalRows;
    protected int rowIndex;
    /// <summary>
    /// State of the current row, set by each Read; errorMessage is null on rows that are not error
    /// rows.
    /// </summary>
    protected bool isErrorRow;
    protected string errorMessage;

    public BulkOperationResultSet(IResultSet inner, Dictionary<int, string> errorRows) {
      this.inner = inner ?? throw new ArgumentNullException(nameof(inner));
      this.errorRows = errorRows;
      rowIndex = -1;
      recordsAffected = inner.RecordsAffected;
      totalRows = recordsAffected + (errorRows?.Count ?? 0);
      FieldsInfo = new FieldInfoCollection();
      // The error column has to be appended after all inner columns, because every member here
      // treats index FieldCount - 1 as the error column.
      foreach (var f in inner.FieldsInfo)
        FieldsInfo.Add(f);
      FieldsInfo.Add(new FieldInfo {
        Name = BatchRowReportErrorField,
        Alias = BatchRowReportErrorField,
        DbType = DbType.String,
        Size = 2000
      });
      FieldsInfo.Lock();

      Properties = new Dictionary<string, object>();
      if (inner.Properties != null) {
        foreach (var i in inner.Properties)
          Properties.Add(i.Key, i.Value);
      }
    }

    public int RecordsAffected {
      get { return recordsAffected; }
    }

    public FieldInfoCollection FieldsInfo {
      get;
    }

    public bool Eof {
      get { return rowIndex >= totalRows; }
    }

    public bool HasRows {
      get { return totalRows > 0; }
    }

    public Dictionary<string, object> Properties {
      get;
    }

    public bool Read() {
      rowIndex++;
      // With errors {1: "x"} and 3 inner rows, indexes 0, 2 and 3 read the inner set, index 1 is
      // served here without moving the inner set, and index 4 returns false. When no entry is
      // found, TryGetValue sets errorMessage to null.
      isErrorRow = errorRows?.TryGetValue(rowIndex, out errorMessage) == true;
      if (isErrorRow)
        return true;
      if (rowIndex > totalRows - 1)
        return false;
      return inner.Read();
    }

    /// <summary>
    /// Same stepping as Read; only rows that are not error rows await the inner reader.
    /// </summary>
    public async System.Threading.Tasks.Task<bool> ReadAsync(System.Threading.CancellationToken cancellationToken = default) {
      rowIndex++;
      isErrorRow = errorRows?.TryGetValue(rowIndex, out errorMessage) == true;
      if (isErrorRow)
        return true;
      if (rowIndex > totalRows - 1)
        return false;
      return await inner.ReadAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Handlers are attached to the inner set, so they fire when it is disposed.
    /// </summary>
    public event EventHandler Disposed {
      add { inner.Disposed += value; }
      remove { inner.Disposed -= value; }
    }

    public int FieldCount {
      get { return FieldsInfo.Count; }
    }

    public bool GetBoolean(int i) {
      ValidateValueTypeField(i);
      return inner.GetBoolean(i);
    }

    public byte GetByte(int i) {
      ValidateValueTypeField(i);
      return inner.GetByte(i);
    }

    public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) {
      ValidateValueTypeField(i);
      return inner.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
    }

    public char GetChar(int i) {
      ValidateValueTypeField(i);
      return inner.GetChar(i);
    }

    /// <summary>
    /// Works on the string from GetString, which is the message for the error column. For a value
    /// "abcdef", fieldOffset 2 and length 10, it copies min(4, 10) = 4 characters. A null buffer
    /// returns the full length, and a null string returns 0.
    /// </summary>
    public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) {
      if (fieldOffset < 0 || fieldOffset > int.MaxValue)
        throw new ArgumentException("Invalid source buffer offset:" + fieldOffset, "fieldOffset");
      if (bufferOffset < 0)
        throw new ArgumentException("Invalid destination buffer offset:" + bufferOffset, "bufferOffset");
      if (length < 0)
        throw new ArgumentException("Invalid length:" + length, "length");
      string str = GetString(i);
      if (str == null)
        return 0;
      if (buffer == null)
        return str.Length;
      if (fieldOffset >= str.Length)
        return 0;
      int count = (int)Math.Min(str.Length - fieldOffset, length);
      str.CopyTo((int)fieldOffset, buffer, bufferOffset, count);
      return count;
    }

    public IDataReader GetData(int i) {
      ThrowIfOutOfRangeColumn(i);
      ThrowIfErrorColumn(i);
      ThrowIfErrorRow();
      return inner.GetData(i);
    }

    /// <summary>
    /// Index checks come before the error-column check, so asking for an index past the end throws
    /// rather than returning the name for DbType.String.
    /// </summary>
    public string GetDataTypeName(int i) {
      ThrowIfOutOfRangeColumn(i);
      if (i == FieldsInfo.Count - 1)
        return TypeUtils.GetDataTypeName(DbType.String);
      return inner.GetDataTypeName(i);
    }

    public DateTime GetDateTime(int i) {
      ValidateValueTypeField(i);
      return inner.GetDateTime(i);
    }

    public decimal GetDecimal(int i) {
      ValidateValueTypeField(i);
      return inner.GetDecimal(i);
    }

    public double GetDouble(int i) {
      ValidateValueTypeField(i);
      return inner.GetDouble(i);
    }

    public Type GetFieldType(int i) {
      ThrowIfOutOfRangeColumn(i);
      if (i == FieldsInfo.Count - 1)
        return typeof(string);
      return inner.GetFieldType(i);
    }

    public float GetFloat(int i) {
      ValidateValueTypeField(i);
      return inner.GetFloat(i);
    }

    public Guid GetGuid(int i) {
      ValidateValueTypeField(i);
      return inner.GetGuid(i);
    }

    public short GetInt16(int i) {
      ValidateValueTypeField(i);
      return inner.GetInt16(i);
    }

    public int GetInt32(int i) {
      ValidateValueTypeField(i);
      return inner.GetInt32(i);
    }

    public long GetInt64(int i) {
      ValidateValueTypeField(i);
      return inner.GetInt64(i);
    }

    /// <summary>
    /// Only the error column is handled here; every other index, including ones out of range, goes
    /// to the inner set.
    /// </summary>
    public string GetName(int i) {
      if (i == FieldsInfo.Count - 1)
        return BatchRowReportErrorField;
      return inner.GetName(i);
    }

    public int GetOrdinal(string name) {
      if (name == BatchRowReportErrorField)
        return FieldsInfo.Count - 1;
      return inner.GetOrdinal(name);
    }

    public bool TryGetOrdinal(string name, out int i) {
      if (name == BatchRowReportErrorField) {
        i = FieldsInfo.Count - 1;
        return true;
      }
      return inner.TryGetOrdinal(name, out i);
    }

    /// <summary>
    /// The error column returns the message even on rows that are not error rows, where it is null;
    /// on error rows every data column reads as null.
    /// </summary>
    public string GetString(int i) {
      ThrowIfOutOfRangeColumn(i);
      if (i == FieldCount - 1)
        return errorMessage;
      if (isErrorRow)
        return null;
      return inner.GetString(i);
    }

    public object GetValue(int i) {
      ThrowIfOutOfRangeColumn(i);
      if (i == FieldCount - 1)
        return errorMessage;
      if (isErrorRow)
        return null;
      return inner.GetValue(i);
    }

    /// <summary>
    /// On error rows the inner set is not read and its slots stay null. With 3 inner columns and an
    /// error row, values becomes [null, null, null, message] and the method returns 1. On other
    /// rows it returns the inner count, and the error slot is written only if the array is longer
    /// than the inner column count.
    /// </summary>
    public int GetValues(object[] values) {
      var innerValues = new object[inner.FieldCount];
      var r = isErrorRow ? 0 : inner.GetValues(innerValues);
      for (int i = 0; i < innerValues.Length && i < values.Length; i++)
        values[i] = innerValues[i];
      if (values.Length > innerValues.Length)
        values[innerValues.Length] = errorMessage;
      return r + (isErrorRow ? 1 : 0);
    }

    /// <summary>
    /// On error rows every data column reports DBNull; the error column counts as null exactly when
    /// errorMessage is null.
    /// </summary>
    public bool IsDBNull(int i) {
      ThrowIfOutOfRangeColumn(i);
      if (i == FieldCount - 1)
        return errorMessage == null;
      if (isErrorRow)
        return true;
      return inner.IsDBNull(i);
    }

    /// <summary>
    /// Does no range check; any name other than the error column's is resolved by the inner set.
    /// </summary>
    public object this[string name] {
      get {
        if (name == BatchRowReportErrorField)
          return errorMessage;
        if (isErrorRow)
          return null;
        return ((IDataRecord)inner)[name];
      }
    }

    public object this[int i] {
      get {
        ThrowIfOutOfRangeColumn(i);
        if (i == FieldCount - 1)
          return errorMessage;
        if (isErrorRow)
          return null;
        return ((IDataRecord)inner)[i];
      }
    }

    /// <summary>
    /// Typed getters other than string and object accept only data columns on rows that are not
    /// error rows; anything else throws NotSupportedException.
    /// </summary>
    void ValidateValueTypeField(int i) {
      ThrowIfOutOfRangeColumn(i);
      ThrowIfErrorColumn(i);
      ThrowIfErrorRow();
    }

    void ThrowIfErrorColumn(int i) {
      if (i == FieldCount - 1)
        throw new NotSupportedException("Requested data type is not supported for error field");
    }

    void ThrowIfErrorRow() {
      if (isErrorRow)
        throw new NotSupportedException("Not supported data type");
    }

    /// <summary>
    /// Checks only the upper bound: an index of FieldCount or more throws.
    /// </summary>
    void ThrowIfOutOfRangeColumn(int i) {
      if (i > FieldCount - 1)
        throw new IndexOutOfRangeException("Field index is out of valid range");
    }

    /// <summary>
    /// Setting inner to null makes a second Dispose call do nothing.
    /// </summary>
    public void Dispose() {
      if (inner != null) {
        inner.Dispose();
        inner = null;
      }
    }
  }
}
