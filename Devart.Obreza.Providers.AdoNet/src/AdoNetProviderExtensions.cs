/*
 * Translates column types in both directions between the connection provider's ProviderDataType
 * and the ObjectReaderFieldType used by object readers, with one switch per direction. The two
 * mappings are not inverses. Several provider types collapse into one field type, so a round trip
 * can land on a different provider type. Unknown input is also handled differently: the forward
 * direction falls back to Text, while the reverse direction throws.
 */
using System;

using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet
{
  public static class AdoNetProviderExtensions
  {
    /// <summary>
    /// Maps a provider column type to a reader field type by merging related types into one bucket.
    /// For example, Money, SmallMoney, Numeric and Decimal all yield Decimal. Any enum value not
    /// named below falls through to Text instead of failing.
    /// </summary>
    public static ObjectReaderFieldType ToObjectReaderFieldType(this ProviderDataType pType)
    {
      switch (pType)
      {
        case ProviderDataType.Binary:
          return ObjectReaderFieldType.Binary;
        // A Guid read as Text comes back as ShortText through ToConnectionProviderType, because
        // Text maps to ShortText there.
        case ProviderDataType.ShortText:
        case ProviderDataType.Guid:
          return ObjectReaderFieldType.Text;
        case ProviderDataType.LongVarChar:
        case ProviderDataType.LongText:
          return ObjectReaderFieldType.LongText;
        case ProviderDataType.MediumText:
          return ObjectReaderFieldType.MediumText;
        case ProviderDataType.Boolean:
          return ObjectReaderFieldType.Bool;
        case ProviderDataType.Date:
          return ObjectReaderFieldType.Date;
        case ProviderDataType.Json:
          return ObjectReaderFieldType.RawJson;
        case ProviderDataType.SByte:
          return ObjectReaderFieldType.Byte;
        // Unsigned types take the next larger signed bucket: Byte goes to Short, UInt16 to Integer
        // and UInt32 to Long. UInt64 also lands in Long.
        case ProviderDataType.Byte:
        case ProviderDataType.Int16:
          return ObjectReaderFieldType.Short;
        case ProviderDataType.Int32:
        case ProviderDataType.UInt16:
          return ObjectReaderFieldType.Integer;
        case ProviderDataType.Long:
        case ProviderDataType.UInt32:
        case ProviderDataType.UInt64:
          return ObjectReaderFieldType.Long;
        case ProviderDataType.Money:
        case ProviderDataType.SmallMoney:
        case ProviderDataType.Numeric:
        case ProviderDataType.Decimal:
          return ObjectReaderFieldType.Decimal;
        case ProviderDataType.Double:
          return ObjectReaderFieldType.Double;
        case ProviderDataType.Single:
          return ObjectReaderFieldType.Float;
        case ProviderDataType.Time:
        case ProviderDataType.Interval:
          return ObjectReaderFieldType.Time;
        case ProviderDataType.DateTime:
          return ObjectReaderFieldType.DateTime;
        case ProviderDataType.VarBinary:
        case ProviderDataType.Filestream:
        case ProviderDataType.RowVersion:
          return ObjectReaderFieldType.ByteArray;
        case ProviderDataType.DateTimeOffset:
          return ObjectReaderFieldType.DateTimeOffset;
        // Every other provider type ends here, so this method returns a value for any input and
        // never throws.
        default:
          return ObjectReaderFieldType.Text;
      }
    }

    /// <summary>
    /// Maps a reader field type back to a provider type, choosing one representative per bucket.
    /// Decimal goes to Decimal rather than Money, and ByteArray goes to VarBinary. String maps to
    /// ProviderDataType.String, a value the forward mapping never produces.
    /// </summary>
    public static ProviderDataType ToConnectionProviderType(this ObjectReaderFieldType fieldType)
    {
      switch (fieldType)
      {
        case ObjectReaderFieldType.Byte:
          return ProviderDataType.Byte;
        case ObjectReaderFieldType.Short:
          return ProviderDataType.Int16;
        case ObjectReaderFieldType.Integer:
          return ProviderDataType.Int32;
        case ObjectReaderFieldType.Long:
          return ProviderDataType.Long;
        case ObjectReaderFieldType.Date:
          return ProviderDataType.Date;
        case ObjectReaderFieldType.String:
          return ProviderDataType.String;
        case ObjectReaderFieldType.Text:
          return ProviderDataType.ShortText;
        case ObjectReaderFieldType.LongText:
          return ProviderDataType.LongText;
        case ObjectReaderFieldType.Bool:
          return ProviderDataType.Boolean;
        case ObjectReaderFieldType.Decimal:
          return ProviderDataType.Decimal;
        case ObjectReaderFieldType.Double:
          return ProviderDataType.Double;
        case ObjectReaderFieldType.Float:
          return ProviderDataType.Single;
        case ObjectReaderFieldType.RawJson:
          return ProviderDataType.Json;
        case ObjectReaderFieldType.DateTime:
          return ProviderDataType.DateTime;
        case ObjectReaderFieldType.Time:
          return ProviderDataType.Time;
        case ObjectReaderFieldType.ByteArray:
          return ProviderDataType.VarBinary;
        case ObjectReaderFieldType.DateTimeOffset:
          return ProviderDataType.DateTimeOffset;
        case ObjectReaderFieldType.MediumText:
          return ProviderDataType.MediumText;
        // AnsiText and RawXml both fall back to LongText, since no separate provider type is used
        // for them here.
        case ObjectReaderFieldType.AnsiText:
        case ObjectReaderFieldType.RawXml:
          return ProviderDataType.LongText;
        case ObjectReaderFieldType.Binary:
          return ProviderDataType.Binary;
        // Unlike the forward direction, an unmapped field type throws NotSupportedException with
        // the type name as its message, so callers must handle each new field type explicitly.
        default:
          throw new NotSupportedException(fieldType.ToString());
      }
    }
  }
}
