/*
 * Numbers Acumatica field value kinds; result-set code casts members to int and compares them with
 * a field's NativeType.
 */
using System;

namespace Devart.Connectivity.Acumatica
{
  /// <summary>
  /// Acumatica NativeType information.
  /// </summary>
  public enum AcumaticaNativeType
  {
    Boolean = 0, Byte = 1, Short = 2, Integer = 3, Long = 4,
    Double = 5, Decimal = 6, Text = 7, Picklist = 8,
    MultiEnum = 9, Date = 10, DateTime = 11, JsonObject = 12,
    JsonArray = 13, Binary = 14, Guid = 15
  }
}
