/*
 * Converts values to byte with Convert.ToByte and derives every other type from that byte, so a
 * value outside 0 to 255 throws OverflowException in every getter; GetBoolean is true for any
 * nonzero byte.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  public class ByteConverter : ConverterBase
  {
    public ByteConverter() : base(DbType.Byte)
    {
      
    }

    public override bool GetBoolean(object value)
    {
      return this.GetByte(value) != 0;
    }

    public override byte GetByte(object value)
    {
      return Convert.ToByte(value);
    }

    public override decimal GetDecimal(object value)
    {
      return Convert.ToDecimal((int)this.GetByte(value));
    }

    public override double GetDouble(object value)
    {
      return (double)this.GetByte(value);
    }

    public override float GetFloat(object value)
    {
      return (float)this.GetByte(value);
    }

    public override short GetInt16(object value)
    {
      return (short)this.GetByte(value);
    }

    public override int GetInt32(object value)
    {
      return (int)this.GetByte(value);
    }

    public override long GetInt64(object value)
    {
      return (long)this.GetByte(value);
    }
    
    public override char GetChar(object value)
    {
      // Yields the character with that code, e.g. 65 gives 'A'.
      return (char)this.GetByte(value);
    }

    protected override object GetNotNullValue(object value)
    {
      return GetByte(value);
    }
  }
}
