/*
 * Checks how converters picked by DbType read service strings and values, including number,
 * boolean, Guid and null handling. It also covers errors for unsupported conversions and
 * unparsable dates. XmlQuery, UriQuery and JsonQuery format placeholders and values into request
 * text. Date tests switch the process time zone and restore it afterwards.
 */
using System;
using System.Data;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Xunit;

namespace Connectivity.Tests
{
  public class ConvertersTests
  {
    [Fact]
    public void ServiceStringsConvertByColumnType()
    {
      // Surrounding spaces are ignored, the comma is a group separator and e1 is an exponent:
      // -1234.56 × 10 = -12345.6.
      Assert.Equal(-12345.6m, ConverterFactory.GetConverter(DbType.Decimal).GetDecimal(" -1,234.56e1 "));
      // Boolean words read as integers, with TRUE giving 1 and false giving 0 regardless of case.
      // The Int16 converter still answers GetInt32.
      Assert.Equal(1, ConverterFactory.GetConverter(DbType.Int32).GetInt32("TRUE"));
      Assert.Equal(0, ConverterFactory.GetConverter(DbType.Int16).GetInt32("false"));
      Assert.False(ConverterFactory.GetConverter(DbType.Boolean).GetBoolean("0"));
      Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), ConverterFactory.GetConverter(DbType.Guid).GetValue("0f8fad5b-d9cb-469f-a165-70867728950e"));
      // A null string gives null rather than an exception.
      Assert.Null(ConverterFactory.GetConverter(DbType.String).GetValue(null));
    }

    [Fact]
    public void XmlTagWithoutValueTakesItsDefault()
    {
      var query = new XmlQuery();
      var tag = new XmlQuery.XmlTagPlaceholder(0, "Qty", new MetadataField { Name = "Qty", DbType = DbType.Int32 }, 1);
      tag.Attributes.Add(new XmlQuery.XmlTagPlaceholderAttribute(1, "unit", new MetadataField { Name = "unit", DbType = DbType.String }));
      tag.Attributes.Add(new XmlQuery.XmlTagPlaceholderAttribute(2, "note", new MetadataField { Name = "note", DbType = DbType.String }));
      query.AddPlaceholder(tag);
      var parameters = new Parameters();
      parameters.Add("Qty", DbType.Int32);
      parameters.Add("unit", DbType.String, "kg");
      parameters.Add("note", DbType.String);

      Assert.Equal("<Qty unit=\"kg\" >1</Qty>" + Environment.NewLine, query.Format(parameters));
    }

    [Fact]
    public void LocalDateTimeIsSentAsUtc()
    {
      // A local zone off UTC, so that a local value's clock time differs from its UTC time.
      var zone = Environment.GetEnvironmentVariable("TZ");
      // On Unix, .NET reads the local zone from TZ; ClearCachedData drops the cached zone so the
      // change takes effect here and again after the restore.
      Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
      TimeZoneInfo.ClearCachedData();
      try
      {
        var uri = new UriQuery();
        // 10:00 UTC becomes 19:00 in Tokyo, yet the URI holds 10:00Z with each colon
        // percent-encoded as %3A.
        uri.AppendValue(new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), DbType.DateTime);
        Assert.Equal("2024-03-05T10%3A00%3A00Z", uri.Format(new Parameters()));

        var json = new JsonQuery();
        json.BeginArray();
        // 12:00+02:00 is 10:00 UTC, which is the value written to the JSON.
        json.AppendValue("2024-03-05T12:00:00+02:00", DbType.DateTime);
        json.EndArray();
        Assert.Equal("[\"2024-03-05T10:00:00Z\"]", json.Format(new Parameters()));
      }
      finally
      {
        // Setting the variable to a null saved value removes it again.
        Environment.SetEnvironmentVariable("TZ", zone);
        TimeZoneInfo.ClearCachedData();
      }
    }

    [Fact]
    public void DatesAreReadAsUtcAndCutToTheColumnType()
    {
      // 23:30+02:00 is 21:30 UTC on the same day, so the date stays 5 March, with Kind Utc.
      DateTime date = ConverterFactory.GetConverter(DbType.Date).GetDateTime("2024-03-05T23:30:00+02:00");
      Assert.Equal(new DateTime(2024, 3, 5), date);
      Assert.Equal(DateTimeKind.Utc, date.Kind);

      // A Time value keeps only the time of day; its date part is DateTime.MinValue's, 1 January
      // of year 1.
      DateTime time = ConverterFactory.GetConverter(DbType.Time).GetDateTime("2024-03-05T10:15:00Z");
      Assert.Equal(new TimeSpan(10, 15, 0), time.TimeOfDay);
      Assert.Equal(DateTime.MinValue.Date, time.Date);

      DateTime local = new DateTime(2024, 3, 5, 12, 0, 0, DateTimeKind.Local);
      Assert.Equal(local.ToUniversalTime(), ConverterFactory.GetConverter(DbType.DateTime).GetDateTime(local));
    }

    [Fact]
    public void UnsupportedConversionsFail()
    {
      var error = Assert.Throws<InvalidOperationException>(() => ConverterFactory.GetConverter(DbType.Guid).GetInt32("1"));
      Assert.Contains("Guid", error.Message);
      // The Xml type fails when the converter is requested, before any value is read.
      Assert.Throws<InvalidOperationException>(() => ConverterFactory.GetConverter(DbType.Xml));
    }

    [Fact]
    public void UnparsableDateFails()
    {
      Assert.Throws<FormatException>(() => ConverterFactory.GetConverter(DbType.DateTime).GetDateTime("not a date"));
    }
  }
}
