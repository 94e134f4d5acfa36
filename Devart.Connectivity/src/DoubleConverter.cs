/*
 * Parses string input to double with invariant formatting and derives every other type from that
 * double, so every getter expects a string and any other type throws InvalidCastException.
 */
using System;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity
{
  public class DoubleConverter : ConverterBase
  {
    public DoubleConverter() : base(DbType.Double)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return GetDouble(value) != 0;
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(GetDouble(value));
    }

    public override decimal GetDecimal(object value)
    {
      // NaN or infinity cannot become a decimal and throws OverflowException.
      return Convert.ToDecimal(GetDouble(value));
    }

    public override double GetDouble(object value)
    {
      return double.Parse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo);
    }

    public override float GetFloat(object value)
    {
      return Convert.ToSingle(GetDouble(value));
    }

    public override short GetInt16(object value)
    {
      // Convert rounds to the nearest integer with ties to even: "2.5" gives 2 and "3.5" gives 4.
      return Convert.ToInt16(GetDouble(value));
    }

    public override int GetInt32(object value)
    {
      return Convert.ToInt32(GetDouble(value));
    }

    public override long GetInt64(object value)
    {
      return Convert.ToInt64(GetDouble(value));
    }

    protected override object GetNotNullValue(object value)
    {
      return GetDouble(value);
    }
  }
}
