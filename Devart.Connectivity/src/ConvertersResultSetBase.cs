/*
 * Base class for result sets that keep each field as a raw string. Every typed getter fetches the
 * string from the subclass's GetValueInternal and passes it to the column's converter. The
 * converters are picked once, by the DbType of each column in FieldsInfo, while the base
 * constructor runs. A null raw string means a database null.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Devart.Connectivity {

  public abstract class ConvertersResultSetBase : ResultSetBase {

    /// <summary>
    /// One converter per column, indexed by ordinal.
    /// </summary>
    protected ConverterBase[] converters;
    /// <summary>
    /// Only read here; derived classes set it when they run out of rows.
    /// </summary>
    protected bool eof;

    protected abstract string GetValueInternal(int index);

    public ConvertersResultSetBase(FieldInfoCollection fields, int recordsAffected)
      : base(fields, recordsAffected) {
      // Runs inside the base constructor, before any derived constructor body, so an override
      // cannot rely on fields the derived constructor sets.
      InitializeConverters();
    }

    /// <summary>
    /// Gets a value indicating whether there are any rows left to read
    /// </summary>
    public override bool Eof {
      get { return eof; }
    }

    public override bool GetBoolean(int i) {
      return converters[i].GetBoolean(GetValueInternal(i));
    }

    public override byte GetByte(int i) {
      return converters[i].GetByte(GetValueInternal(i));
    }

    public override char GetChar(int i) {
      return converters[i].GetChar(GetValueInternal(i));
    }

    /// <summary>
    /// The converters' GetString turns a null value into an empty string, so str is never null. For
    /// a value "hello", fieldOffset 1 and length 10, it copies min(4, 10) = 4 characters. A null
    /// buffer returns the full length.
    /// </summary>
    public override long GetChars(int ordinal, long fieldOffset, char[] buffer, int bufferOffset, int length) {
      if (fieldOffset < 0 || fieldOffset > Int32.MaxValue)
        throw new ArgumentException("Invalid source buffer offset:" + fieldOffset, "fieldOffset");
      if (bufferOffset < 0)
        throw new ArgumentException("Invalid destination buffer offset:" + bufferOffset, "bufferOffset");
      if (length < 0)
        throw new ArgumentException("Invalid length:" + length, "length");
      string str = GetString(ordinal);
      if (buffer == null)
        return str.Length;
      if (fieldOffset >= str.Length)
        return 0;
      int count = (int)Math.Min(str.Length - fieldOffset, length);
      str.CopyTo((int)fieldOffset, buffer, bufferOffset, count);
      return count;
    }

    public override DateTime GetDateTime(int i) {
      return converters[i].GetDateTime(GetValueInternal(i));
    }

    public override decimal GetDecimal(int i) {
      return converters[i].GetDecimal(GetValueInternal(i));
    }

    public override double GetDouble(int i) {
      return converters[i].GetDouble(GetValueInternal(i));
    }

    public override float GetFloat(int i) {
      return converters[i].GetFloat(GetValueInternal(i));
    }

    public override Guid GetGuid(int i) {
      return converters[i].GetGuid(GetValueInternal(i));
    }

    public override short GetInt16(int i) {
      return converters[i].GetInt16(GetValueInternal(i));
    }

    public override int GetInt32(int i) {
      return converters[i].GetInt32(GetValueInternal(i));
    }

    public override long GetInt64(int i) {
      return converters[i].GetInt64(GetValueInternal(i));
    }

    public override string GetString(int i) {
      return converters[i].GetString(GetValueInternal(i));
    }

    /// <summary>
    /// A null raw value becomes null rather than DBNull.Value, because ConverterBase.GetValue
    /// returns null.
    /// </summary>
    public override object GetValue(int i) {
      return converters[i].GetValue(GetValueInternal(i));
    }

    /// <summary>
    /// The converter is skipped: a null raw string is the only thing that counts as a database
    /// null.
    /// </summary>
    public override bool IsDBNull(int i) {
      string value = GetValueInternal(i);
      return value == null;
    }

    protected virtual void InitializeConverters() {
      converters = new ConverterBase[FieldCount];
      for (int i = 0; i < FieldCount; i++) {
        // A column whose DbType has no registered converter makes the factory throw
        // InvalidOperationException, so the result set cannot be constructed.
        converters[i] = ConverterFactory.GetConverter(FieldsInfo[i].DbType);
      }
    }
  }
}
