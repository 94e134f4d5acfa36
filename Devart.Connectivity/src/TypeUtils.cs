/*
 * Converts between DbType, upper-case type names and CLR types, and tests whether a JSON token
 * carries no value. Each mapping is a switch that throws NotSupportedException for anything
 * outside its list. The mappings are not exact inverses, so a round trip can change the type.
 * Example: DbType.Time maps to DateTime, and TypeToDbType then gives DbType.DateTime.
 */
using System;
using System.Data;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity
{
  public static class TypeUtils
  {
    /// <summary>
    /// A token counts as empty when it is a null reference, a JSON null, a none or undefined token,
    /// an empty string, or an array with no elements; an empty object does not count.
    /// </summary>
    public static bool IsEmpty(this JToken token)
    {
      return token == null ||
             token.Type == JTokenType.Null ||
             token.Type == JTokenType.None ||
             token.Type == JTokenType.Undefined ||
             token.Type == JTokenType.String && string.IsNullOrEmpty((string)token) ||
             token.Type == JTokenType.Array && ((JArray)token).Count == 0;
    }

    public static string GetDataTypeName(DbType type)
    {
      // All four string kinds share the name STRING, so TypeNameToDbType gives back DbType.String
      // for each; Object, Xml and VarNumeric have no name and throw.
      switch (type)
      {
        case DbType.String:
        case DbType.StringFixedLength:
        case DbType.AnsiString:
        case DbType.AnsiStringFixedLength:
          return "STRING";

        case DbType.Int32:     return "INT";
        case DbType.Boolean:   return "BOOLEAN";
        case DbType.Binary:    return "BINARY";
        case DbType.Byte:      return "BYTE";
        // Currency has its own name here but maps to the CLR decimal, the same as Decimal.
        case DbType.Currency:  return "CURRENCY";
        case DbType.Date:      return "DATE";
        case DbType.DateTime:  return "DATETIME";
        case DbType.DateTime2: return "DATETIME2";
        case DbType.DateTimeOffset: return "DATETIMEOFFSET";
        case DbType.Decimal:   return "DECIMAL";
        case DbType.Double:    return "DOUBLE";
        case DbType.Guid:      return "GUID";
        case DbType.Int16:     return "SHORT";
        case DbType.Int64:     return "LONG";
        case DbType.SByte:     return "SBYTE";
        case DbType.Single:    return "SINGLE";
        case DbType.Time:return "TIME";
        case DbType.UInt16:    return "USHORT";
        case DbType.UInt32:    return "UINT";
        case DbType.UInt64:    return "ULONG";
        default:            throw new NotSupportedException(string.Format("Type '{0}' is not supported.", type));
      }
    }

    public static DbType TypeNameToDbType(string nativeType)
    {
      // Matching is exact and case-sensitive, so only the upper-case names produced by
      // GetDataTypeName are accepted.
      switch(nativeType)
      {
        case "STRING":  return DbType.String;
        case "INT":     return DbType.Int32;
        case "BINARY":  return DbType.Binary;
        case "BOOLEAN": return DbType.Boolean;
        case "BYTE":    return DbType.Byte;
        case "CURRENCY":    return DbType.Currency;
        case "DATE":        return DbType.Date;
        case "DATETIME":    return DbType.DateTime;
        case "DATETIME2":   return DbType.DateTime2;
        case "DATETIMEOFFSET": return DbType.DateTimeOffset;
        case "DECIMAL":     return DbType.Decimal;
        case "DOUBLE":      return DbType.Double;
        case "GUID":        return DbType.Guid;
        case "SHORT":       return DbType.Int16;
        case "LONG":        return DbType.Int64;
        case "SBYTE":       return DbType.SByte;
        case "SINGLE":      return DbType.Single;
        case "TIME":return DbType.Time;
        case "USHORT":      return DbType.UInt16;
        case "UINT":        return DbType.UInt32;
        case "ULONG":       return DbType.UInt64;
        default: throw new NotSupportedException(string.Format("Type '{0}' is not supported.", nativeType));
      }
    }

    /// <summary>
    /// Maps DbType.Object to string, where DbTypeToType throws instead; otherwise the two methods
    /// give the same results.
    /// </summary>
    public static Type GetClrType(DbType type)
    {
      switch (type)
      {
        case DbType.AnsiString:
        case DbType.AnsiStringFixedLength:
        case DbType.String:
        case DbType.StringFixedLength:
        case DbType.Object:
          return typeof(string);

        // CsvReader keeps Byte columns as single bytes, as this method maps Byte, and Binary maps
        // to byte[].
        case DbType.Binary: return typeof(byte[]);
        case DbType.Boolean: return typeof(bool);
        case DbType.Byte: return typeof(byte);
        case DbType.Currency: return typeof(decimal);
        case DbType.Date:
        case DbType.DateTime:
        case DbType.DateTime2:
          return typeof(DateTime);
        case DbType.DateTimeOffset: return typeof(DateTimeOffset);
        case DbType.Decimal: return typeof(decimal);
        case DbType.Double: return typeof(double);
        case DbType.Guid: return typeof(Guid);
        case DbType.Int16: return typeof(Int16);
        case DbType.Int32: return typeof(Int32);
        case DbType.Int64: return typeof(Int64);
        case DbType.SByte: return typeof(sbyte);
        case DbType.Single: return typeof(float);
        // Time maps to DateTime here, while CsvReader stores TimeSpan values for Time columns and
        // TypeToDbType maps TimeSpan back to Time.
        case DbType.Time: return typeof(DateTime);
        case DbType.UInt16: return typeof(UInt16);
        case DbType.UInt32: return typeof(UInt32);
        case DbType.UInt64: return typeof(UInt64);
        default: throw new NotSupportedException(string.Format("Unexpected DbType '{0}'.", type));
      }
    }

    public static DbType TypeToDbType(Type type)
    {
      // Type.GetTypeCode gives an enum its underlying integer code, so an enum maps to Int16,
      // Int32 and so on. A Nullable type gives Object and null gives Empty, and both fall to the
      // default branch and throw.
      TypeCode typeCode = Type.GetTypeCode(type);
      switch (typeCode)
      {
        case TypeCode.String: return DbType.String;
        case TypeCode.Int16: return DbType.Int16;
        case TypeCode.Int32: return DbType.Int32;
        case TypeCode.Int64: return DbType.Int64;
        case TypeCode.Double: return DbType.Double;
        case TypeCode.Decimal: return DbType.Decimal;
        case TypeCode.Boolean: return DbType.Boolean;
        case TypeCode.Byte: return DbType.Byte;
        case TypeCode.DateTime: return DbType.DateTime;
        case TypeCode.Single: return DbType.Single;
        case TypeCode.SByte: return DbType.SByte;
        // Char, DBNull and the unsigned integer types have type codes with no case here, so they
        // throw even though GetClrType returns UInt16, UInt32 and UInt64.
        default:
          if (type == typeof(DateTimeOffset))
            return DbType.DateTimeOffset;
          else if (type == typeof(TimeSpan))
            return DbType.Time;
          else if (type == typeof(byte[]))
            return DbType.Binary;
          else if (type == typeof(System.Guid))
          return DbType.Guid;
          else 
            throw new NotSupportedException(string.Format("Unexpected Type '{0}'.", type));
      }
    }

    /// <summary>
    /// Returns the same types as GetClrType, except that DbType.Object is rejected, with a message
    /// that holds only the DbType's name.
    /// </summary>
    public static Type DbTypeToType(DbType dbType)
    {
      switch(dbType)
      {
        case DbType.AnsiString:
        case DbType.AnsiStringFixedLength:
          return typeof(string);
        case DbType.Binary: return typeof(byte[]);
        case DbType.Boolean: return typeof(bool);
        case DbType.Byte: return typeof(byte);
        case DbType.Currency: return typeof(decimal);
        case DbType.Date:
        case DbType.DateTime:
        case DbType.DateTime2:
        return typeof(DateTime);
        case DbType.DateTimeOffset: return typeof(DateTimeOffset);
        case DbType.Decimal: return typeof(decimal);
        case DbType.Double: return typeof(double);
        case DbType.Guid: return typeof(Guid);
        case DbType.Int16: return typeof(Int16);
        case DbType.Int32: return typeof(Int32);
        case DbType.Int64: return typeof(Int64);
        case DbType.SByte: return typeof(sbyte);
        case DbType.Single: return typeof(float);
        case DbType.String:
        case DbType.StringFixedLength: return typeof(string);
        case DbType.Time: return typeof(DateTime);
        case DbType.UInt16: return typeof(UInt16);
        case DbType.UInt32: return typeof(UInt32);
        case DbType.UInt64: return typeof(UInt64);
        default: throw new NotSupportedException(dbType.ToString());
      }
    }
  }
}
