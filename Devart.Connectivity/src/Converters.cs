/*
 * Turns a raw column value into whichever CLR type a reader getter asks for, with one converter
 * class per source DbType. ConverterBase makes every typed getter throw InvalidOperationException
 * unless a subclass overrides it, converts strings with Convert.ToString, and has GetValue return
 * null for null while passing any other value to GetNotNullValue. The numeric converters first
 * produce their own type, by parsing or Convert, and then convert that result to the requested
 * type, so range errors appear as OverflowException. ConverterFactory builds one shared instance
 * per supported DbType in its static constructor and hands the same object to every caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity {

  #region Converters

  /// <summary>
  /// Strings are read as Base64, a Guid becomes its 16 bytes, and any other value must already be a
  /// byte[], or an InvalidCastException is thrown.
  /// </summary>
  internal sealed class BinaryConverter : ConverterBase {

    internal BinaryConverter() : base(DbType.Binary) {
    }

    protected override object GetNotNullValue(object value) {
      if (value is string s)
        return Convert.FromBase64String(s);
      if (value is Guid g)
        return g.ToByteArray();
      return (byte[])value;
    }
  }

  public class BooleanConverter : ConverterBase {
    public BooleanConverter() : base(DbType.Boolean) {
    }

    /// <summary>
    /// "0" and "1" are handled first because Convert.ToBoolean accepts only "True" or "False" (any
    /// case) as strings, so "1" reaches true here while "yes" throws FormatException. Numbers are
    /// true when they are not zero.
    /// </summary>
    public override bool GetBoolean(object value) {
      if (value is string) {
        if (value.ToString() == "0")
          return false;
        if (value.ToString() == "1")
          return true;
      }
      return Convert.ToBoolean(value);
    }

    /// <summary>
    /// The numeric getters all map true to 1 and false to 0.
    /// </summary>
    public override byte GetByte(object value) {
      return GetBoolean(value) ? (byte)1 : (byte)0;
    }

    public override decimal GetDecimal(object value) {
      return GetBoolean(value) ? Decimal.One : Decimal.Zero;
    }

    public override double GetDouble(object value) {
      return GetBoolean(value) ? 1 : 0;
    }

    public override float GetFloat(object value) {
      return GetBoolean(value) ? 1 : 0;
    }

    public override short GetInt16(object value) {
      return GetBoolean(value) ? (short)1 : (short)0;
    }

    public override int GetInt32(object value) {
      return GetBoolean(value) ? 1 : 0;
    }

    public override long GetInt64(object value) {
      return GetBoolean(value) ? 1 : 0;
    }

    protected override object GetNotNullValue(object value) {
      return GetBoolean(value);
    }
  }

  /// <summary>
  /// Every getter passes through Convert.ToByte, so a source outside 0 to 255, such as 300, throws
  /// OverflowException before the target conversion runs.
  /// </summary>
  public class ByteConverter : ConverterBase {
    public ByteConverter() : base(DbType.Byte) {
    }

    public override bool GetBoolean(object value) {
      return GetByte(value) != 0;
    }

    public override byte GetByte(object value) {
      return Convert.ToByte(value);
    }

    public override decimal GetDecimal(object value) {
      return Convert.ToDecimal(GetByte(value));
    }

    public override double GetDouble(object value) {
      return Convert.ToDouble(GetByte(value));
    }

    public override float GetFloat(object value) {
      return Convert.ToSingle(GetByte(value));
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(GetByte(value));
    }

    public override int GetInt32(object value) {
      return Convert.ToInt32(GetByte(value));
    }

    public override long GetInt64(object value) {
      return Convert.ToInt64(GetByte(value));
    }

    /// <summary>
    /// Goes from the byte to its character code, so 65 gives 'A'.
    /// </summary>
    public override char GetChar(object value) {
      return Convert.ToChar(GetByte(value));
    }

    protected override object GetNotNullValue(object value) {
      return GetByte(value);
    }
  }

  public abstract class ConverterBase {
    private const string ConvertFailedMessage = "Cannot convert object of type '{0}' to object of type '{1}'.";

    /// <summary>
    /// Source type shown in error messages; DateTimeConverter also uses it to decide whether to cut
    /// a parsed value down to a date or a time.
    /// </summary>
    protected DbType dbType;

    public ConverterBase(DbType dbType) {
      this.dbType = dbType;
    }

    /// <summary>
    /// Called only from GetValue, after null has been ruled out; its result is what GetValue
    /// returns, so it decides the boxed CLR type of a column.
    /// </summary>
    protected abstract object GetNotNullValue(object value);

    /// <summary>
    /// For example, a Guid converter asked for a bool throws "Cannot convert object of type 'Guid'
    /// to object of type 'System.Boolean'."
    /// </summary>
    public virtual bool GetBoolean(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(bool)));
    }

    public virtual byte GetByte(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(byte)));
    }

    public virtual char GetChar(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(char)));
    }

    public virtual DateTime GetDateTime(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(DateTime)));
    }

    public virtual decimal GetDecimal(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(decimal)));
    }

    public virtual double GetDouble(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(double)));
    }

    public virtual float GetFloat(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(float)));
    }

    public virtual Guid GetGuid(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(Guid)));
    }

    public virtual short GetInt16(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(short)));
    }

    public virtual int GetInt32(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(int)));
    }

    public virtual long GetInt64(object value) {
      throw new InvalidOperationException(string.Format(ConvertFailedMessage, dbType, typeof(long)));
    }

    /// <summary>
    /// Convert.ToString turns null into an empty string, so GetString never returns null for a null
    /// source.
    /// </summary>
    public virtual string GetString(object value) {
      return Convert.ToString(value);
    }

    /// <summary>
    /// Only a real null maps to null; any other value, DBNull included, reaches GetNotNullValue.
    /// </summary>
    public object GetValue(object value) {
      if (value == null)
        return null;
      return GetNotNullValue(value);
    }
  }

  public static class ConverterFactory {
    /// <summary>
    /// Filled once in the static constructor and only read afterwards, so every caller gets the
    /// same converter instances.
    /// </summary>
    private static Dictionary<DbType, ConverterBase> converters;

    static ConverterFactory() {
      var stringConverter = new StringConverter();
      converters = new Dictionary<DbType, ConverterBase>();
      converters.Add(DbType.Binary, new BinaryConverter());
      converters.Add(DbType.Boolean, new BooleanConverter());
      converters.Add(DbType.Byte, new ByteConverter());
      converters.Add(DbType.Date, new DateTimeConverter(DbType.Date));
      converters.Add(DbType.Time, new DateTimeConverter(DbType.Time));
      converters.Add(DbType.DateTime, new DateTimeConverter(DbType.DateTime));
      converters.Add(DbType.Guid, new GuidConverter());
      converters.Add(DbType.Double, new DoubleConverter());
      converters.Add(DbType.Decimal, new DecimalConverter());
      converters.Add(DbType.Single, new FloatConverter());
      // Int16 columns share the Int32 converter, so GetValue returns a boxed int for them.
      converters.Add(DbType.Int16, new Int32Converter());
      converters.Add(DbType.Int32, new Int32Converter());
      converters.Add(DbType.Int64, new Int64Converter());
      // Both string types share one instance, whose error messages always name String.
      converters.Add(DbType.String, stringConverter);
      converters.Add(DbType.StringFixedLength, stringConverter);
    }

    /// <summary>
    /// Any DbType not registered above, such as Currency or AnsiString, throws
    /// InvalidOperationException here.
    /// </summary>
    public static ConverterBase GetConverter(DbType dbType) {
      ConverterBase converter;
      if (!converters.TryGetValue(dbType, out converter))
        throw new InvalidOperationException(string.Format("Converter for type '{0}' is not registered.", dbType));
      return converter;
    }
  }

  public class DateTimeConverter : ConverterBase {
    private readonly DateTimeStyles dateTimeStyles;

    public DateTimeConverter(DbType dbType) : base(dbType) {
      // Strings that give no offset are read as UTC, and strings that give one are shifted to UTC.
      dateTimeStyles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
    }

    /// <summary>
    /// A DateTimeOffset becomes its UTC value, and a Local DateTime is converted to UTC. An
    /// Unspecified or Utc DateTime keeps its ticks and is only marked Utc, and DateTime inputs skip
    /// the Date and Time trimming below.
    /// </summary>
    public override DateTime GetDateTime(object value) {
      if (value is DateTimeOffset dto)
        return dto.UtcDateTime;
      if (value is DateTime dateTime) {
        if (dateTime.Kind == DateTimeKind.Local)
          return dateTime.ToUniversalTime();
        else
          return new DateTime(dateTime.Ticks, DateTimeKind.Utc);
      }
      DateTime result;
      result = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, dateTimeStyles);
      // A parsed Date keeps midnight of its day. A parsed Time keeps only the time of day, placed
      // on DateTime.MinValue's date.
      if (dbType == DbType.Date)
        result = result.Date;
      else if (dbType == DbType.Time)
        result = new DateTime(result.TimeOfDay.Ticks, DateTimeKind.Utc);
      return result;
    }

    protected override object GetNotNullValue(object value) {
      return GetDateTime(value);
    }
  }

  public class DecimalConverter : ConverterBase {
    public DecimalConverter() : base(DbType.Decimal) {
    }

    public override bool GetBoolean(object value) {
      return GetDecimal(value) != Decimal.Zero;
    }

    /// <summary>
    /// Convert rounds a decimal to the nearest whole number, taking the even one on a tie, so "2.5"
    /// gives 2 and "3.5" gives 4 for the integer getters. Values out of range throw
    /// OverflowException.
    /// </summary>
    public override byte GetByte(object value) {
      return Convert.ToByte(GetDecimal(value));
    }

    /// <summary>
    /// Casts to string, so a source that is not a string throws InvalidCastException. Parsing uses
    /// invariant rules with thousands separators and exponents, so " -1,234.5e2 " gives -123450.
    /// </summary>
    public override decimal GetDecimal(object value) {
      return Decimal.Parse((string)value,
        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
        NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo);
    }

    public override double GetDouble(object value) {
      return Convert.ToDouble(GetDecimal(value));
    }

    public override float GetFloat(object value) {
      return Convert.ToSingle(GetDecimal(value));
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(GetDecimal(value));
    }

    public override int GetInt32(object value) {
      return Convert.ToInt32(GetDecimal(value));
    }

    public override long GetInt64(object value) {
      return Convert.ToInt64(GetDecimal(value));
    }

    protected override object GetNotNullValue(object value) {
      return GetDecimal(value);
    }
  }

  public class DoubleConverter : ConverterBase {
    public DoubleConverter() : base(DbType.Double) {
    }

    public override bool GetBoolean(object value) {
      return GetDouble(value) != 0;
    }

    public override byte GetByte(object value) {
      return Convert.ToByte(GetDouble(value));
    }

    /// <summary>
    /// Convert.ToDecimal keeps about 15 significant digits of the double and throws
    /// OverflowException for values a decimal cannot hold.
    /// </summary>
    public override decimal GetDecimal(object value) {
      return Convert.ToDecimal(GetDouble(value));
    }

    /// <summary>
    /// Same string-only, invariant parse as the decimal converter; the integer getters round a
    /// double the same way, with ties going to the even number.
    /// </summary>
    public override double GetDouble(object value) {
      return Double.Parse((string)value,
      NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
      NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
      NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo);
    }

    public override float GetFloat(object value) {
      return Convert.ToSingle(GetDouble(value));
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(GetDouble(value));
    }

    public override int GetInt32(object value) {
      return Convert.ToInt32(GetDouble(value));
    }

    public override long GetInt64(object value) {
      return Convert.ToInt64(GetDouble(value));
    }

    protected override object GetNotNullValue(object value) {
      return GetDouble(value);
    }
  }

  public class FloatConverter : ConverterBase {
    public FloatConverter() : base(DbType.Single) {
    }

    public override bool GetBoolean(object value) {
      return GetFloat(value) != 0;
    }

    public override byte GetByte(object value) {
      return Convert.ToByte(GetFloat(value));
    }

    public override decimal GetDecimal(object value) {
      return Convert.ToDecimal(GetFloat(value));
    }

    /// <summary>
    /// Parses strings only, by the same invariant rules as the double and decimal converters, so a
    /// boxed float source throws InvalidCastException.
    /// </summary>
    public override float GetFloat(object value) {
      return Single.Parse((string)value,
        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
        NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo);
    }

    public override double GetDouble(object value) {
      return Convert.ToDouble(GetFloat(value));
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(GetFloat(value));
    }

    public override int GetInt32(object value) {
      return Convert.ToInt32(GetFloat(value));
    }

    public override long GetInt64(object value) {
      return Convert.ToInt64(GetFloat(value));
    }

    protected override object GetNotNullValue(object value) {
      return GetFloat(value);
    }
  }

  public sealed class GuidConverter : ConverterBase {
    public GuidConverter() : base(DbType.Guid) {
    }

    /// <summary>
    /// A byte array must be exactly 16 bytes long, and a string must be in a format the Guid
    /// constructor accepts. Any other type falls through to the base method, which throws
    /// InvalidOperationException.
    /// </summary>
    public override Guid GetGuid(object value) {
      if (value is byte[] bytes)
        return new Guid(bytes);
      if (value is string s)
        return new Guid(s);
      return base.GetGuid(value);
    }

    protected override object GetNotNullValue(object value) {
      return GetGuid(value);
    }
  }

  public class Int32Converter : ConverterBase {
    public Int32Converter() : base(DbType.Int32) {
    }

    public override bool GetBoolean(object value) {
      return GetInt32(value) != 0;
    }

    public override byte GetByte(object value) {
      return Convert.ToByte(GetInt32(value));
    }

    public override decimal GetDecimal(object value) {
      return Convert.ToDecimal(GetInt32(value));
    }

    public override double GetDouble(object value) {
      return Convert.ToDouble(GetInt32(value));
    }

    public override float GetFloat(object value) {
      return Convert.ToSingle(GetInt32(value));
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(GetInt32(value));
    }

    /// <summary>
    /// Booleans and the strings "true" or "false" in any case become 1 or 0. Everything else goes
    /// to Convert.ToInt32, so 3.5 rounds to 4, while the string "3.5" throws FormatException.
    /// </summary>
    public override int GetInt32(object value) {
      if (value is bool)
        return (bool)value ? 1 : 0;
      if (value is string && string.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase))
        return 1;
      if (value is string && string.Equals((string)value, "false", StringComparison.OrdinalIgnoreCase))
        return 0;
      return Convert.ToInt32(value);
    }

    public override long GetInt64(object value) {
      return Convert.ToInt64(GetInt32(value));
    }

    /// <summary>
    /// Maps the number to the character with that code; a negative value throws OverflowException.
    /// </summary>
    public override char GetChar(object value) {
      return Convert.ToChar(GetInt32(value));
    }

    protected override object GetNotNullValue(object value) {
      return GetInt32(value);
    }
  }

  public class Int64Converter : ConverterBase {
    public Int64Converter() : base(DbType.Int64) {
    }

    public override bool GetBoolean(object value) {
      return GetInt64(value) != 0;
    }

    public override byte GetByte(object value) {
      return Convert.ToByte(GetInt64(value));
    }

    public override decimal GetDecimal(object value) {
      return Convert.ToDecimal(GetInt64(value));
    }

    public override double GetDouble(object value) {
      return Convert.ToDouble(GetInt64(value));
    }

    public override float GetFloat(object value) {
      return Convert.ToSingle(GetInt64(value));
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(GetInt64(value));
    }

    public override int GetInt32(object value) {
      return Convert.ToInt32(GetInt64(value));
    }

    /// <summary>
    /// Unlike Int32Converter there is no special handling for "true" or "false", so those strings
    /// throw FormatException; a boxed bool still gives 1 or 0.
    /// </summary>
    public override long GetInt64(object value) {
      return Convert.ToInt64(value);
    }

    public override char GetChar(object value) {
      return Convert.ToChar(GetInt64(value));
    }

    protected override object GetNotNullValue(object value) {
      return GetInt64(value);
    }
  }

  public sealed class StringConverter : ConverterBase {
    public StringConverter() : base(DbType.String) {
    }

    /// <summary>
    /// Goes straight to Convert.ToBoolean, so "true" and "False" work but "1" throws
    /// FormatException.
    /// </summary>
    public override bool GetBoolean(object value) {
      return Convert.ToBoolean(value);
    }

    public override byte GetByte(object value) {
      return Convert.ToByte(value);
    }

    public override char GetChar(object value) {
      return Convert.ToChar(value);
    }

    public override DateTime GetDateTime(object value) {
      return Convert.ToDateTime(value);
    }

    /// <summary>
    /// Decimal and float use the invariant culture, and double uses an invariant parse that
    /// requires a string. The integer, byte, boolean and DateTime getters use the current culture
    /// through Convert.
    /// </summary>
    public override decimal GetDecimal(object value) {
      return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
    }

    public override double GetDouble(object value) {
      return Double.Parse((string)value,
      NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
      NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
      NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo);
    }

    public override float GetFloat(object value) {
      return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public override Guid GetGuid(object value) {
      return new Guid((string)value);
    }

    public override short GetInt16(object value) {
      return Convert.ToInt16(value);
    }

    public override int GetInt32(object value) {
      return Convert.ToInt32(value);
    }

    public override long GetInt64(object value) {
      return Convert.ToInt64(value);
    }

    /// <summary>
    /// GetValue for string columns always yields a string, going through Convert.ToString.
    /// </summary>
    protected override object GetNotNullValue(object value) {
      return GetString(value);
    }
  }
  #endregion
}
