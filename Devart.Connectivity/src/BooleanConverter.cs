/*
 * Converts values to bool and maps every numeric getter to 1 or 0 from that bool, so any input
 * GetBoolean accepts works for the numeric types too.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  public class BooleanConverter : ConverterBase
  {
    public BooleanConverter() : base(DbType.Boolean)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      // "0" and "1" are matched exactly before Convert.ToBoolean, which accepts only "True" or
      // "False" text in any case; non-string numbers are true when nonzero. Example: "1" gives
      // true, "false" gives false, 2 gives true.
      if (value is string)
      {
        if (value.ToString() == "0")
          return false;
        if (value.ToString() == "1")
          return true;
      }

      return Convert.ToBoolean(value);
    }

    public override byte GetByte(object value)
    {
      return this.GetBoolean(value) ? (byte)1 : (byte)0;
    }

    public override decimal GetDecimal(object value)
    {
      return this.GetBoolean(value) ? new decimal(1) : new decimal(0);
    }

    public override double GetDouble(object value)
    {
      return this.GetBoolean(value) ? 1 : 0;
    }

    public override float GetFloat(object value)
    {
      return this.GetBoolean(value) ? 1 : 0;
    }

    public override short GetInt16(object value)
    {
      return this.GetBoolean(value) ? (short)1 : (short)0;
    }

    public override int GetInt32(object value)
    {
      return this.GetBoolean(value) ? 1 : 0;
    }

    public override long GetInt64(object value)
    {
      return this.GetBoolean(value) ? 1 : 0;
    }

    protected override object GetNotNullValue(object value)
    {
      return this.GetBoolean(value);
    }
  }
}
