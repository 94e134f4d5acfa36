/*
 * Converts values to long with Convert.ToInt64 and derives the other types from it; unlike
 * Int32Converter, "true" and "false" text is not special-cased and throws FormatException.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  public class Int64Converter : ConverterBase
  {
    public Int64Converter() : base(DbType.Int64)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return GetInt64(value) != 0;
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(GetInt64(value));
    }

    public override decimal GetDecimal(object value)
    {
      return Convert.ToDecimal(GetInt64(value));
    }

    public override double GetDouble(object value)
    {
      return Convert.ToDouble(GetInt64(value));
    }

    public override float GetFloat(object value)
    {
      return Convert.ToSingle(GetInt64(value));
    }

    public override short GetInt16(object value)
    {
      return Convert.ToInt16(GetInt64(value));
    }

    public override int GetInt32(object value)
    {
      // Throws OverflowException when the long doesn't fit in an int, e.g. 3000000000.
      return Convert.ToInt32(GetInt64(value));
    }

    public override long GetInt64(object value)
    {
      return Convert.ToInt64(value);
    }
    
    public override char GetChar(object value)
    {
      // Yields the character with that code; values outside the char range throw
      // OverflowException.
      return Convert.ToChar(GetInt64(value));
    }

    protected override object GetNotNullValue(object value)
    {
      return GetInt64(value);
    }
  }
}
