/*
 * Converts values to a UTC DateTime. DateTimeOffset and DateTime inputs are normalized to UTC;
 * anything else is parsed as invariant-culture text, with text lacking an offset taken as UTC.
 * Only parsed text is then cut to the date for Date, or to the time of day for Time.
 */
using System;
using System.Data;
using System.Globalization;

namespace Devart.Connectivity
{
  public class DateTimeConverter : ConverterBase
  {
    private readonly DateTimeStyles dateTimeStyles;

    public DateTimeConverter(DbType dbType) : base(dbType)
    {
      dateTimeStyles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
    }

    public override DateTime GetDateTime(object value)
    {
      if (value is DateTimeOffset)
        return ((DateTimeOffset) value).UtcDateTime;
      if (value is DateTime)
      {
        var date = (DateTime) value;
        // Local values are converted; Unspecified ones are relabeled as UTC with unchanged ticks.
        if (date.Kind == DateTimeKind.Local)
          return date.ToUniversalTime();
        return new DateTime(date.Ticks, DateTimeKind.Utc);
      }

      var returnValue = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, dateTimeStyles);

      if (dbType == DbType.Date)
        returnValue = returnValue.Date;
      else if (dbType == DbType.Time)
        returnValue = new DateTime(returnValue.TimeOfDay.Ticks, DateTimeKind.Utc);
      return returnValue;
    }

    protected override object GetNotNullValue(object value)
    {
      return GetDateTime(value);
    }
  }
}
