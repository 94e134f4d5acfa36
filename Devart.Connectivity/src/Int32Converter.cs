/*
 * Converts values to int, accepting bools and "true"/"false" text in any case as 1 and 0, and
 * derives every other type from that int; narrowing to byte or short throws OverflowException when
 * the value doesn't fit.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  public class Int32Converter : ConverterBase
  {
    public Int32Converter() : base(DbType.Int32)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return GetInt32(value) != 0;
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(GetInt32(value));
    }

    public override decimal GetDecimal(object value)
    {
      return Convert.ToDecimal(GetInt32(value));
    }

    public override double GetDouble(object value)
    {
      return Convert.ToDouble(GetInt32(value));
    }

    public override float GetFloat(object value)
    {
      return Convert.ToSingle(GetInt32(value));
    }

    public override short GetInt16(object value)
    {
      return Convert.ToInt16(GetInt32(value));
    }

    public override int GetInt32(object value)
    {
      if (value is bool)
        return (bool) value ? 1 : 0;
      if (value is string && string.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase))
        return 1;
      if (value is string && string.Equals((string)value, "false", StringComparison.OrdinalIgnoreCase))
        return 0;
      // Other input uses Convert.ToInt32, which parses strings with the current culture and rounds
      // fractional numbers to the nearest even integer, e.g. 2.5 gives 2.
      return Convert.ToInt32(value);
    }

    public override long GetInt64(object value)
    {
      return Convert.ToInt64(GetInt32(value));
    }

    public override char GetChar(object value)
    {
      // Yields the character with that code, e.g. 97 gives 'a'; negative values throw
      // OverflowException.
      return Convert.ToChar(GetInt32(value));
    }

    protected override object GetNotNullValue(object value)
    {
      return GetInt32(value);
    }
  }
}
