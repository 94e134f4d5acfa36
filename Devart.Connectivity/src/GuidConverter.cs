/*
 * Converts byte arrays, which the Guid constructor requires to be 16 bytes, and strings to Guid;
 * any other input falls to the base getter, which throws InvalidOperationException.
 */
using System;
using System.Data;

namespace Devart.Connectivity
{
  public sealed class GuidConverter : ConverterBase
  {
    public GuidConverter() : base(DbType.Guid)
    {
      
    }

    public override Guid GetGuid(object value)
    {
      if (value is byte[])
        return new Guid((byte[]) value);
      if (value is string)
        return new Guid((string) value);
      return base.GetGuid(value);
    }

    protected override object GetNotNullValue(object value)
    {
      return GetGuid(value);
    }
  }
}
