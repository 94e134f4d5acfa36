/*
 * Type conversions of the connector providers between the object-stream field types, CLR types and DbType
 * (parameters read from an IObjectReader go to the connector as DbType; result fields come back as field types).
 */
using System;
using System.Data;
using Devart.Connectivity;

namespace Devart.Obreza.Providers.Connectivity
{
    /// <summary>
    /// Three stateless conversions link DbType, ObjectReaderFieldType and CLR types, and each can
    /// be called on its own without setup. DbTypeToObjectReaderFieldType picks a field type from a
    /// DbType plus a length. ObjectReaderFieldTypeToType turns a field type into a CLR type,
    /// optionally wrapped in Nullable. TypeToDbType goes from a CLR type back to DbType after
    /// stripping Nullable. The mappings are lossy: DbType.Date and DbType.DateTime, for example,
    /// both end up as typeof(DateTime).
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// The default length of 0 counts as limited, so callers that omit it get String or Bytes,
        /// never Text or Blob.
        /// </summary>
        public static ObjectReaderFieldType DbTypeToObjectReaderFieldType(DbType dbType, int length = 0)
        {
            // A field of unlimited length (int.MaxValue) is read in blocks.
            bool unlimited = length == int.MaxValue;
            switch (dbType)
            {
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Xml:
                    // Example: DbType.String with length 50 gives String; with length int.MaxValue
                    // it gives Text.
                    return unlimited ? ObjectReaderFieldType.Text : ObjectReaderFieldType.String;
                case DbType.Binary:
                    return unlimited ? ObjectReaderFieldType.Blob : ObjectReaderFieldType.Bytes;
                case DbType.Boolean: return ObjectReaderFieldType.Boolean;
                case DbType.Byte: return ObjectReaderFieldType.Byte;
                // SByte, UInt16 and UInt32 each map to a wider signed type that holds their whole
                // range; for example, UInt16's maximum 65535 is too large for Int16 but fits
                // Int32.
                case DbType.SByte:
                case DbType.Int16: return ObjectReaderFieldType.Int16;
                case DbType.UInt16:
                case DbType.Int32: return ObjectReaderFieldType.Int32;
                case DbType.UInt32:
                case DbType.Int64: return ObjectReaderFieldType.Int64;
                case DbType.Single: return ObjectReaderFieldType.Float;
                case DbType.Double: return ObjectReaderFieldType.Double;
                // UInt64 goes to Decimal because its maximum, 18446744073709551615, is beyond
                // Int64.
                case DbType.UInt64:
                case DbType.Currency:
                case DbType.Decimal:
                case DbType.VarNumeric: return ObjectReaderFieldType.Decimal;
                case DbType.Date: return ObjectReaderFieldType.Date;
                case DbType.DateTime:
                case DbType.DateTime2: return ObjectReaderFieldType.DateTime;
                case DbType.DateTimeOffset: return ObjectReaderFieldType.DateTimeOffset;
                case DbType.Time: return ObjectReaderFieldType.Time;
                case DbType.Guid: return ObjectReaderFieldType.Guid;
                // Any DbType not listed above, such as DbType.Object, falls back to String
                // whatever the length.
                default: return ObjectReaderFieldType.String;
            }
        }

        public static Type ObjectReaderFieldTypeToType(ObjectReaderFieldType fieldType, bool nullable)
        {
            Type type;
            switch (fieldType)
            {
                case ObjectReaderFieldType.Boolean: type = typeof(bool); break;
                case ObjectReaderFieldType.Byte: type = typeof(byte); break;
                case ObjectReaderFieldType.Int16: type = typeof(short); break;
                case ObjectReaderFieldType.Int32: type = typeof(int); break;
                case ObjectReaderFieldType.Int64: type = typeof(long); break;
                case ObjectReaderFieldType.Float: type = typeof(float); break;
                case ObjectReaderFieldType.Double: type = typeof(double); break;
                case ObjectReaderFieldType.Decimal: type = typeof(decimal); break;
                case ObjectReaderFieldType.Date:
                case ObjectReaderFieldType.DateTime: type = typeof(DateTime); break;
                case ObjectReaderFieldType.DateTimeOffset: type = typeof(DateTimeOffset); break;
                case ObjectReaderFieldType.Time: type = typeof(TimeSpan); break;
                case ObjectReaderFieldType.Guid: type = typeof(Guid); break;
                case ObjectReaderFieldType.Bytes:
                case ObjectReaderFieldType.Blob:
                // Byte arrays and strings return here and skip the Nullable wrapping below,
                // because Nullable<T> takes only non-nullable value types and MakeGenericType
                // would throw for these.
                case ObjectReaderFieldType.ByteArray: return typeof(byte[]);
                default: return typeof(string);
            }
            // Example: Int32 with nullable true gives typeof(int?); with false it gives
            // typeof(int).
            return nullable ? typeof(Nullable<>).MakeGenericType(type) : type;
        }

        public static DbType TypeToDbType(Type type)
        {
            // Unwrapping first makes int? and int yield the same DbType.
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Only object is handled here, as DbType.Object; every other type is passed on to
            // TypeUtils.TypeToDbType.
            return type == typeof(object) ? DbType.Object : TypeUtils.TypeToDbType(type);
        }
    }
}
