/*
 * Parses string input to float with invariant formatting and derives every other type from that
 * float, so every getter expects a string and any other type throws InvalidCastException.
 */
using System;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity
{
  public class FloatConverter : ConverterBase
  {
    public FloatConverter() : base(DbType.Single)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return GetFloat(value) != 0;
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(GetFloat(value));
    }

    public override decimal GetDecimal(object value)
    {
      return Convert.ToDecimal(GetFloat(value));
    }

    public override float GetFloat(object value)
    {
      // Accepts thousands separators and exponents, e.g. "1,234.5" gives 1234.5; values beyond
      // float range follow float.Parse's overflow handling.
      return float.Parse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo); 
    }

    public override double GetDouble(object value)
    {
      return Convert.ToDouble(GetFloat(value));
    }

    public override short GetInt16(object value)
    {
      // Convert rounds to the nearest integer with ties to even, so "2.5" gives 2; results that
      // don't fit throw OverflowException.
      return Convert.ToInt16(GetFloat(value));
    }

    public override int GetInt32(object value)
    {
      return Convert.ToInt32(GetFloat(value));
    }

    public override long GetInt64(object value)
    {
      return Convert.ToInt64(GetFloat(value));
    }

    protected override object GetNotNullValue(object value)
    {
      return GetFloat(value);
    }
  }
}
