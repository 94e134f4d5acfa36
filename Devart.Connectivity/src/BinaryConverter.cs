/*
 * Converts non-null values to byte arrays: strings are decoded as Base64, Guids become their
 * 16-byte form, and byte arrays pass through unchanged.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  internal sealed class BinaryConverter : ConverterBase
  {
    internal BinaryConverter() : base(DbType.Binary)
    {
    }

    protected override object GetNotNullValue(object value)
    {
      var v = value as string;
      if (v != null)
        return Convert.FromBase64String(v);

      switch (value)
      {
        case Guid g:
          return g.ToByteArray();
        case byte[] bytesValue:
          return bytesValue;
        default:
          return (byte[]) value;
      }
    }
  }
}
