/*
 * Defines per-DbType value converters and a registry that hands them out. The base getters throw
 * InvalidOperationException naming the converter's DbType and the requested type, so each subclass
 * overrides only the conversions it supports; GetString falls back to Convert.ToString. GetValue
 * turns null into null and passes anything else to the subclass's GetNotNullValue, which yields
 * the converter's own native type. ConverterFactory builds one shared instance per registered
 * DbType in its static constructor and returns it on request.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Devart.Connectivity
{
  public abstract class ConverterBase
  {
    /// <summary>
    /// Used in the error messages, and by subclasses that behave differently per type.
    /// </summary>
    protected DbType dbType;

    /// <summary>
    /// Filled with the source DbType and the requested .NET type, e.g. "Cannot convert object of
    /// type 'Guid' to object of type 'System.Int32'."
    /// </summary>
    const string ConvertFailedMessage = "Cannot convert object of type '{0}' to object of type '{1}'.";

    public ConverterBase(DbType dbType)
    {
      this.dbType = dbType;
    }

    public virtual bool GetBoolean(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(bool)));
    }

    public virtual byte GetByte(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(byte)));
    }

    public virtual char GetChar(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(char)));
    }

    public virtual DateTime GetDateTime(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(DateTime)));
    }

    public virtual decimal GetDecimal(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(decimal)));
    }

    public virtual double GetDouble(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(double)));
    }

    public virtual float GetFloat(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(float)));
    }

    public virtual Guid GetGuid(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(Guid)));
    }

    public virtual short GetInt16(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(short)));
    }

    public virtual int GetInt32(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(int)));
    }

    public virtual long GetInt64(object value)
    {
      throw new InvalidOperationException(String.Format(ConvertFailedMessage, dbType, typeof(long)));
    }

    public virtual string GetString(object value)
    {
      return Convert.ToString(value);
    }

    public object GetValue(object value)
    {
      // Only a null reference short-circuits; DBNull.Value and every other value reach
      // GetNotNullValue.
      if (value == null)
        return null;

      return GetNotNullValue(value);
    }

    protected abstract object GetNotNullValue(object value);
  }

  public static class ConverterFactory
  {
    /// <summary>
    /// Filled once by the static constructor and only read afterwards; each instance is shared by
    /// every caller, so a converter must keep no per-call state.
    /// </summary>
    static Dictionary<DbType, ConverterBase> converters;

    static ConverterFactory()
    {
      // One StringConverter instance serves both String and StringFixedLength.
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
      // Int16 gets an Int32Converter, so GetValue for an Int16 field yields a boxed int.
      converters.Add(DbType.Int16, new Int32Converter());
      converters.Add(DbType.Int32, new Int32Converter());
      converters.Add(DbType.Int64, new Int64Converter());
      converters.Add(DbType.String, stringConverter);
      converters.Add(DbType.StringFixedLength, stringConverter);
    }

    /// <summary>
    /// Asking for an unregistered type such as DbType.Currency throws InvalidOperationException
    /// instead of returning null.
    /// </summary>
    public static ConverterBase GetConverter(DbType dbType)
    {
      if (!converters.TryGetValue(dbType, out var converter))
        throw new InvalidOperationException(string.Format("Converter for type '{0}' is not registered.", dbType));

      return converter;
    }
  }
}
