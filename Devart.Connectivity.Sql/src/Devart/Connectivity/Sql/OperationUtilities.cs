/*
 * Converts between the library's SqlDataType enum and ADO.NET DbType, normalizes parameter values
 * before they are sent, and builds field descriptions for selected columns. PrepareParameters
 * walks a parameter set and replaces each value with the result of PrepareParameterValue, which
 * turns date and time inputs into DateTime values. DescribeFields passes each SqlColumn through
 * DescribeField and CreateFieldInfo: the column is looked up by name on the metadata object, its
 * alias is attached, and the finished collection is locked. GetMainTableName walks the left side
 * of joins until it reaches a table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Data;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public static class OperationUtilities
  {
    /// <summary>
    /// Each of the fourteen listed members maps to the DbType of the same name; any other
    /// SqlDataType value throws NotSupportedException.
    /// </summary>
    public static DbType SqlTypeToDbType(SqlDataType t)
    {
      switch (t)
      {
        case SqlDataType.Binary: return DbType.Binary;
        case SqlDataType.Boolean: return DbType.Boolean;
        case SqlDataType.Byte: return DbType.Byte;
        case SqlDataType.DateTime: return DbType.DateTime;
        case SqlDataType.Decimal: return DbType.Decimal;
        case SqlDataType.Double: return DbType.Double;
        case SqlDataType.Guid: return DbType.Guid;
        case SqlDataType.Single: return DbType.Single;
        case SqlDataType.Int16: return DbType.Int16;
        case SqlDataType.Int32: return DbType.Int32;
        case SqlDataType.Int64: return DbType.Int64;
        case SqlDataType.Time: return DbType.Time;
        case SqlDataType.Date: return DbType.Date;
        case SqlDataType.String: return DbType.String;
        default: throw new NotSupportedException($"Unknow data type '{t}'.");
      }
    }
    /// <summary>
    /// Several DbType values collapse onto one SqlDataType, so a round trip through SqlTypeToDbType
    /// does not always return the input: DbType.AnsiString becomes String and comes back as
    /// DbType.String.
    /// </summary>
    public static SqlDataType DbTypeToSqlType(DbType type)
    {
      switch (type)
      {
        case DbType.AnsiString: 
        case DbType.Object: 
        case DbType.AnsiStringFixedLength: 
        case DbType.Xml:
          return SqlDataType.String;
        case DbType.Binary: return SqlDataType.Binary;
        case DbType.Boolean: return SqlDataType.Boolean;
        case DbType.Byte: return SqlDataType.Byte;
        case DbType.Date: return SqlDataType.Date;
        case DbType.DateTime: case DbType.DateTime2: case DbType.DateTimeOffset: return SqlDataType.DateTime;
        case DbType.Currency: case DbType.Decimal: case DbType.VarNumeric: return SqlDataType.Decimal;
        // UInt64 values above Int64.MaxValue would not fit Int64, so they land in Double, where
        // values beyond 2^53 lose precision.
        case DbType.Double: case DbType.UInt64: return SqlDataType.Double;
        case DbType.Guid: return SqlDataType.Guid;
        // Every SByte value, from -128 to 127, fits in Int16.
        case DbType.Int16: case DbType.SByte: return SqlDataType.Int16;
        case DbType.Int32: return SqlDataType.Int32;
        case DbType.Int64: return SqlDataType.Int64;
        case DbType.Single: return SqlDataType.Single;
        case DbType.String: case DbType.StringFixedLength: return SqlDataType.String;
        case DbType.Time: return SqlDataType.Time;
        // Unsigned types widen to the next larger signed type so every value fits; UInt16 65535
        // fits Int32, and UInt32 4294967295 fits Int64.
        case DbType.UInt16: return SqlDataType.Int32;
        case DbType.UInt32: return SqlDataType.Int64;
        default: throw new NotSupportedException(type.ToString());
      }
    }

    /// <summary>
    /// A null set is a no-op; otherwise each parameter's Value is overwritten in place.
    /// </summary>
    public static void PrepareParameters(IParameters parameters, bool utcDates)
    {
      if (parameters == null)
        return;

      foreach (var parameter in parameters)
        parameter.Value = PrepareParameterValue(parameter, utcDates);
    }

    public static object PrepareParameterValue(IParameter p, bool utcDates)
    {
      // Both null and DBNull come back as plain null, so callers never receive DBNull.Value from
      // here.
      if (p.Value == null || p.Value == DBNull.Value)
        return null;

      // Only DateTime and Time parameters are converted; every other DbType, including Date and
      // DateTime2, passes its value through unchanged.
      if (p.DbType == DbType.DateTime || p.DbType == DbType.Time)
      {
        // A string is parsed with the current culture. A TimeSpan becomes a Utc DateTime with the
        // same ticks, so 01:30:00 becomes 1:30 on day one of year 1. A DateTimeOffset becomes its
        // UTC instant. Any other value must already be a DateTime or the cast throws
        // InvalidCastException.
        DateTime v = p.Value is string ? DateTime.Parse((string)p.Value) :
          (p.Value is TimeSpan ? new DateTime(((TimeSpan)p.Value).Ticks, DateTimeKind.Utc) :
            (p.Value is DateTimeOffset ? ((DateTimeOffset)p.Value).UtcDateTime : (DateTime)p.Value));

        // With utcDates set, the value is returned as built, keeping its Kind, so Local or
        // Unspecified values are not shifted.
        if (utcDates)
          return v;

        // ToUniversalTime shifts Local and Unspecified values from local time and returns Utc
        // values unchanged.
        return v.ToUniversalTime();
      }
      else
        return p.Value;
    }

    /// <summary>
    /// Adds every parameter of from to to by name, type and value; from must not be null.
    /// </summary>
    public static void CopyParameters(IParameters from, IParameters to)
    {
      foreach (var p in from)
        to.Add(p.Name, p.DbType, p.Value);
    }

    /// <summary>
    /// Fields keep the order of columns, and Lock is called only after every column has been added.
    /// </summary>
    public static FieldInfoCollection DescribeFields(IMetadataObject objInfo, List<SqlColumn> columns)
    {
      var fields = new FieldInfoCollection();

      for(var i = 0; i < columns.Count; i++)
      {
        fields.Add(DescribeField(objInfo, columns[i]));
      }

      fields.Lock();

      return fields;
    }

    public static FieldInfo DescribeField(IMetadataObject objInfo, SqlColumn column)
    {
      return CreateFieldInfo(objInfo, column.Name, column.Alias);
    }

    public static FieldInfo CreateFieldInfo(IMetadataObject objInfo, string name, string alias)
    {
      // The lookup uses the column's underlying name; the alias is only attached to the resulting
      // FieldInfo.
      var field = objInfo.GetField(name);
      var info = ShimUtils.CreateFieldInfo(field);
      info.Alias = alias;
      return info;
    }

    /// <summary>
    /// Recurses down the Left branch of each join until a table is reached, so (A join B) join C
    /// yields A's name. A node that is neither a table nor a join fails the cast with
    /// InvalidCastException.
    /// </summary>
    public static string GetMainTableName(SqlNode from)
    {
      if (from.Type == SqlNodeType.Table)
        return ((SqlTable)from).Name;

      return GetMainTableName(((SqlJoin)from).Left);
    }

  }
}
