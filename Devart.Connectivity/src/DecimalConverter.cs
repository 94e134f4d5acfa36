/*
 * Parses string input to decimal with invariant formatting and derives every other type from that
 * decimal, so every getter expects a string and any other type throws InvalidCastException.
 */
using System;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity
{
  public class DecimalConverter : ConverterBase
  {
    public DecimalConverter() : base(DbType.Decimal)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return GetDecimal(value) != decimal.Zero;
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(GetDecimal(value));
    }

    public override decimal GetDecimal(object value)
    {
      // Float allows sign, decimal point and exponent, and AllowThousands allows commas: "1,234.5"
      // gives 1234.5 and "1e3" gives 1000.
      return decimal.Parse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo);
    }

    public override double GetDouble(object value)
    {
      return Convert.ToDouble(GetDecimal(value));
    }

    public override float GetFloat(object value)
    {
      return Convert.ToSingle(GetDecimal(value));
    }

    public override short GetInt16(object value)
    {
      // Convert rounds to the nearest integer with ties to even, so "2.5" gives 2; out-of-range
      // results throw OverflowException.
      return Convert.ToInt16(GetDecimal(value));
    }

    public override int GetInt32(object value)
    {
      return Convert.ToInt32(GetDecimal(value));
    }

    public override long GetInt64(object value)
    {
      return Convert.ToInt64(GetDecimal(value));
    }

    protected override object GetNotNullValue(object value)
    {
      return GetDecimal(value);
    }
  }
}
