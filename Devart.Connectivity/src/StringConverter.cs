/*
 * Converts text by passing the value straight to Convert or to a parse method for each target
 * type; GetValue returns the value as a string through the base GetString.
 */
using System;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity
{
  public sealed class StringConverter : ConverterBase
  {
    public StringConverter() : base(DbType.String)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return Convert.ToBoolean(value);
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(value);
    }

    public override char GetChar(object value)
    {
      // The text must be exactly one character long.
      return Convert.ToChar(value);
    }

    public override DateTime GetDateTime(object value)
    {
      return Convert.ToDateTime(value);
    }

    public override decimal GetDecimal(object value)
    {
      // Decimal, float and double use invariant formatting, while bool, byte, char, DateTime and
      // the integer types use Convert's current-culture default.
      return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
    }

    public override double GetDouble(object value)
    {
      // Accepts thousands separators and exponents, e.g. "1,234.5" gives 1234.5; non-string input
      // throws InvalidCastException.
      return double.Parse((string) value, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo);
    }

    public override float GetFloat(object value)
    {
      return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public override Guid GetGuid(object value)
    {
      // Accepts the standard Guid text forms; non-string input fails the cast.
      return new Guid((string) value);
    }

    public override short GetInt16(object value)
    {
      return Convert.ToInt16(value);
    }

    public override int GetInt32(object value)
    {
      return Convert.ToInt32(value);
    }

    public override long GetInt64(object value)
    {
      return Convert.ToInt64(value);
    }
    
    protected override object GetNotNullValue(object value)
    {
      return GetString(value);
    }
  }
}
