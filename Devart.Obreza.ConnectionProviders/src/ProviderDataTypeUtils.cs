/*
 * Converts type descriptors between four systems: SqlDbType, ProviderDataType, CLR Type and
 * DbType. Each conversion is a stateless switch, and several source values collapse onto one
 * target. Round trips therefore do not always return the starting value. Unlisted inputs fall back
 * differently by method. Three methods return a string type, TypeToDbType throws
 * NotSupportedException, and DbTypeToProviderDataType throws for DbType values that have no case.
 */
using System;
using System.Data;

namespace Devart.Obreza.ConnectionProviders
{
    public static class ProviderDataTypeUtils
    {
        /// <summary>
        /// Maps a SQL Server column type to a ProviderDataType. Every character type, including
        /// non-Unicode Char and VarChar, becomes DT_WSTR.
        /// </summary>
        public static ProviderDataType SqlToProviderDataType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.TinyInt:
                    return ProviderDataType.DT_UI1;
                case SqlDbType.SmallInt:
                    return ProviderDataType.DT_I2;
                case SqlDbType.Int:
                    return ProviderDataType.DT_I4;
                case SqlDbType.BigInt:
                    return ProviderDataType.DT_I8;
                case SqlDbType.Bit:
                    return ProviderDataType.DT_BOOL;
                // Money and SmallMoney both yield DT_CY. ProviderDataTypeToDbType turns that into
                // DbType.Decimal, and ProviderDataTypeToType turns it into String.
                case SqlDbType.Money:
                    return ProviderDataType.DT_CY;
                case SqlDbType.SmallMoney:
                    return ProviderDataType.DT_CY;
                case SqlDbType.Decimal:
                    return ProviderDataType.DT_NUMERIC;
                case SqlDbType.Real:
                    return ProviderDataType.DT_R4;
                case SqlDbType.Float:
                    return ProviderDataType.DT_R8;
                case SqlDbType.Date:
                    return ProviderDataType.DT_DBDATE;
                // DateTime and SmallDateTime share DT_DBTIMESTAMP, while DateTime2 gets
                // DT_DBTIMESTAMP2. ProviderDataTypeToDbType maps both back to DbType.DateTime.
                case SqlDbType.DateTime:
                    return ProviderDataType.DT_DBTIMESTAMP;
                case SqlDbType.DateTime2:
                    return ProviderDataType.DT_DBTIMESTAMP2;
                case SqlDbType.SmallDateTime:
                    return ProviderDataType.DT_DBTIMESTAMP;
                // SQL Time yields DT_DBTIME2, whereas DbTypeToProviderDataType maps DbType.Time to
                // DT_DBTIME. Both come back as DbType.Time.
                case SqlDbType.Time:
                    return ProviderDataType.DT_DBTIME2;
                case SqlDbType.DateTimeOffset:
                    return ProviderDataType.DT_DBTIMESTAMPOFFSET;
                case SqlDbType.Char:
                    return ProviderDataType.DT_WSTR;
                case SqlDbType.VarChar:
                    return ProviderDataType.DT_WSTR;
                case SqlDbType.Text:
                    return ProviderDataType.DT_NTEXT;
                case SqlDbType.NChar:
                    return ProviderDataType.DT_WSTR;
                case SqlDbType.NVarChar:
                    return ProviderDataType.DT_WSTR;
                case SqlDbType.NText:
                    return ProviderDataType.DT_NTEXT;
                case SqlDbType.Binary:
                    return ProviderDataType.DT_BYTES;
                case SqlDbType.VarBinary:
                    return ProviderDataType.DT_BYTES;
                case SqlDbType.Image:
                    return ProviderDataType.DT_IMAGE;
                // Timestamp is treated as raw bytes, the same as Binary and VarBinary.
                case SqlDbType.Timestamp:
                    return ProviderDataType.DT_BYTES;
                case SqlDbType.UniqueIdentifier:
                    return ProviderDataType.DT_GUID;
                // Xml and Variant are listed explicitly, but they give the same DT_WSTR as the
                // default branch.
                case SqlDbType.Xml:
                    return ProviderDataType.DT_WSTR;
                case SqlDbType.Variant:
                    return ProviderDataType.DT_WSTR;
                // Covers every SqlDbType not listed above, for example Udt or Structured.
                default:
                    return ProviderDataType.DT_WSTR;
            }
        }
        /// <summary>
        /// Switches on Type.GetTypeCode, so an enum type maps through its underlying integer type.
        /// For example, an enum backed by int gives DT_I4. A null type yields TypeCode.Empty and
        /// lands in the default branch as DT_WSTR.
        /// </summary>
        public static ProviderDataType TypeToProviderDataType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return ProviderDataType.DT_BOOL;
                case TypeCode.Byte:
                    return ProviderDataType.DT_UI1;
                case TypeCode.Char:
                    return ProviderDataType.DT_WSTR;
                case TypeCode.DateTime:
                    return ProviderDataType.DT_DBTIMESTAMP;
                case TypeCode.Decimal:
                    return ProviderDataType.DT_NUMERIC;
                case TypeCode.Double:
                    return ProviderDataType.DT_R8;
                case TypeCode.Int16:
                    return ProviderDataType.DT_I2;
                case TypeCode.Int32:
                    return ProviderDataType.DT_I4;
                case TypeCode.Int64:
                    return ProviderDataType.DT_I8;
                case TypeCode.SByte:
                    return ProviderDataType.DT_I1;
                case TypeCode.Single:
                    return ProviderDataType.DT_R4;
                case TypeCode.String:
                    return ProviderDataType.DT_WSTR;
                case TypeCode.UInt16:
                    return ProviderDataType.DT_UI2;
                case TypeCode.UInt32:
                    return ProviderDataType.DT_UI4;
                case TypeCode.UInt64:
                    return ProviderDataType.DT_UI8;
                // Reached for types whose code is Object, Empty or DBNull. Only exact Guid and
                // byte[] are recognised. Nullable types, other arrays, DateTimeOffset and TimeSpan
                // all become DT_WSTR.
                default:
                    if (type == typeof(Guid))
                        return ProviderDataType.DT_GUID;
                    if (type == typeof(Byte[]))
                        return ProviderDataType.DT_BYTES;
                    return ProviderDataType.DT_WSTR;
            }
        }
        /// <summary>
        /// Maps a provider type back to a CLR type. Date, time, currency, text and image codes have
        /// no case and fall to String. For example, SqlDbType.Money goes to DT_CY and then to
        /// String here, not Decimal. DT_DBTIMESTAMP and DT_DBTIMESTAMP2 both give DateTime.
        /// </summary>
        public static Type ProviderDataTypeToType(ProviderDataType type)
        {
            switch (type)
            {
                case ProviderDataType.DT_BOOL:
                    return typeof(Boolean);
                case ProviderDataType.DT_UI1:
                    return typeof(Byte);
                case ProviderDataType.DT_DBTIMESTAMP:
                    return typeof(DateTime);
                case ProviderDataType.DT_DBTIMESTAMP2:
                    return typeof(DateTime);
                case ProviderDataType.DT_NUMERIC:
                    return typeof(Decimal);
                case ProviderDataType.DT_R8:
                    return typeof(Double);
                case ProviderDataType.DT_I2:
                    return typeof(Int16);
                case ProviderDataType.DT_I4:
                    return typeof(Int32);
                case ProviderDataType.DT_I8:
                    return typeof(Int64);
                case ProviderDataType.DT_I1:
                    return typeof(SByte);
                case ProviderDataType.DT_R4:
                    return typeof(Single);
                case ProviderDataType.DT_WSTR:
                    return typeof(String);
                case ProviderDataType.DT_UI2:
                    return typeof(UInt16);
                case ProviderDataType.DT_UI4:
                    return typeof(UInt32);
                case ProviderDataType.DT_UI8:
                    return typeof(UInt64);
                case ProviderDataType.DT_GUID:
                    return typeof(Guid);
                case ProviderDataType.DT_BYTES:
                    return typeof(Byte[]);
                default:
                    return typeof(String);
            }
        }
        /// <summary>
        /// Unlike TypeToProviderDataType, this method throws instead of defaulting to a string.
        /// Char, UInt16, UInt32 and UInt64 have type codes but no case here, so they reach the
        /// default branch and throw. For example, typeof(uint) raises NotSupportedException.
        /// </summary>
        public static DbType TypeToDbType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    return DbType.String;
                case TypeCode.Int16:
                    return DbType.Int16;
                case TypeCode.Int32:
                    return DbType.Int32;
                case TypeCode.Int64:
                    return DbType.Int64;
                case TypeCode.Double:
                    return DbType.Double;
                case TypeCode.Decimal:
                    return DbType.Decimal;
                case TypeCode.Boolean:
                    return DbType.Boolean;
                case TypeCode.Byte:
                    return DbType.Byte;
                case TypeCode.DateTime:
                    return DbType.DateTime;
                case TypeCode.Single:
                    return DbType.Single;
                case TypeCode.SByte:
                    return DbType.SByte;
                default:
                    // These types all report TypeCode.Object, so they can only be told apart by
                    // exact Type equality. A nullable such as DateTimeOffset? therefore does not
                    // match.
                    if (type == typeof(DateTimeOffset))
                        return DbType.DateTimeOffset;
                    if (type == typeof(TimeSpan))
                        return DbType.Time;
                    if (type == typeof(Byte[]))
                        return DbType.Binary;
                    if (type == typeof(Guid))
                        return DbType.Guid;
                    throw new NotSupportedException(String.Format("Not supported data type: {0}", type));
            }
        }

        /// <summary>
        /// Many provider codes collapse onto one DbType. For example, DbType.Currency goes to DT_CY
        /// and then to DbType.Decimal, so Currency is not restored. DT_AUTO has no case and becomes
        /// DbType.String.
        /// </summary>
        public static DbType ProviderDataTypeToDbType(ProviderDataType type)
        {
            switch (type)
            {
                case ProviderDataType.DT_BOOL:
                    return DbType.Boolean;
                case ProviderDataType.DT_STR:
                    return DbType.String;
                case ProviderDataType.DT_WSTR:
                    return DbType.String;
                case ProviderDataType.DT_TEXT:
                    return DbType.String;
                case ProviderDataType.DT_NTEXT:
                    return DbType.String;
                // A file-time code is mapped to String here, not to a date type.
                case ProviderDataType.DT_FILETIME:
                    return DbType.String;
                case ProviderDataType.DT_DBTIME:
                    return DbType.Time;
                case ProviderDataType.DT_DBTIME2:
                    return DbType.Time;
                case ProviderDataType.DT_DATE:
                    return DbType.Date;
                case ProviderDataType.DT_DBDATE:
                    return DbType.Date;
                case ProviderDataType.DT_DBTIMESTAMP:
                    return DbType.DateTime;
                case ProviderDataType.DT_DBTIMESTAMP2:
                    return DbType.DateTime;
                case ProviderDataType.DT_DBTIMESTAMPOFFSET:
                    return DbType.DateTimeOffset;
                case ProviderDataType.DT_NUMERIC:
                    return DbType.Decimal;
                case ProviderDataType.DT_DECIMAL:
                    return DbType.Decimal;
                case ProviderDataType.DT_CY:
                    return DbType.Decimal;
                case ProviderDataType.DT_I1:
                    return DbType.SByte;
                case ProviderDataType.DT_I2:
                    return DbType.Int16;
                case ProviderDataType.DT_I4:
                    return DbType.Int32;
                case ProviderDataType.DT_I8:
                    return DbType.Int64;
                case ProviderDataType.DT_UI1:
                    return DbType.Byte;
                case ProviderDataType.DT_UI2:
                    return DbType.UInt16;
                case ProviderDataType.DT_UI4:
                    return DbType.UInt32;
                case ProviderDataType.DT_UI8:
                    return DbType.UInt64;
                case ProviderDataType.DT_R4:
                    return DbType.Single;
                case ProviderDataType.DT_R8:
                    return DbType.Double;
                case ProviderDataType.DT_GUID:
                    return DbType.Guid;
                case ProviderDataType.DT_BYTES:
                    return DbType.Binary;
                case ProviderDataType.DT_IMAGE:
                    return DbType.Binary;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// Declared as an extension, so it can be called as dbType.DbTypeToProviderDataType(). It
        /// is the only method here that produces DT_STR or DT_AUTO. ProviderDataTypeToDbType sends
        /// both of those back as DbType.String.
        /// </summary>
        public static ProviderDataType DbTypeToProviderDataType(this DbType dbType)
        {
            switch (dbType)
            {
                case DbType.SByte:
                    return ProviderDataType.DT_I1;
                case DbType.Byte:
                    return ProviderDataType.DT_UI1;
                case DbType.Int16:
                    return ProviderDataType.DT_I2;
                case DbType.UInt16:
                    return ProviderDataType.DT_UI2;
                case DbType.Int32:
                    return ProviderDataType.DT_I4;
                case DbType.UInt32:
                    return ProviderDataType.DT_UI4;
                case DbType.Int64:
                    return ProviderDataType.DT_I8;
                case DbType.UInt64:
                    return ProviderDataType.DT_UI8;
                case DbType.Boolean:
                    return ProviderDataType.DT_BOOL;
                case DbType.Currency:
                    return ProviderDataType.DT_CY;
                // Ansi strings keep a distinct code, DT_STR. SqlToProviderDataType sends the
                // equivalent SQL types to DT_WSTR instead.
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                    return ProviderDataType.DT_STR;
                case DbType.String:
                case DbType.StringFixedLength:
                    return ProviderDataType.DT_WSTR;
                // Xml goes to DT_NTEXT here, while SqlDbType.Xml goes to DT_WSTR. Both come back
                // as DbType.String.
                case DbType.Xml:
                    return ProviderDataType.DT_NTEXT;
                case DbType.Binary:
                    return ProviderDataType.DT_BYTES;
                case DbType.Decimal:
                case DbType.VarNumeric:
                    return ProviderDataType.DT_NUMERIC;
                case DbType.Single:
                    return ProviderDataType.DT_R4;
                case DbType.Double:
                    return ProviderDataType.DT_R8;
                // Object becomes DT_AUTO, and ProviderDataTypeToType has no case for DT_AUTO, so
                // it turns that into String.
                case DbType.Object:
                    return ProviderDataType.DT_AUTO;
                case DbType.Guid:
                    return ProviderDataType.DT_GUID;
                case DbType.Date:
                    return ProviderDataType.DT_DBDATE;
                case DbType.Time:
                    return ProviderDataType.DT_DBTIME;
                case DbType.DateTime:
                    return ProviderDataType.DT_DBTIMESTAMP;
                case DbType.DateTime2:
                    return ProviderDataType.DT_DBTIMESTAMP2;
                case DbType.DateTimeOffset:
                    return ProviderDataType.DT_DBTIMESTAMPOFFSET;
                // Reached by a DbType value with no case above, such as an integer cast to DbType.
                // The message is only that value's ToString text, for example "99".
                default:
                    throw new NotSupportedException(dbType.ToString());
            }
        }
    }
}
