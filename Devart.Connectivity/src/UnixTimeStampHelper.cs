/*
 * Converts between DateTime values and fractional seconds counted from the UTC Unix epoch.
 */
using System;

namespace Devart.Connectivity
{
  public static class UnixTimeStampHelper
  {
    public static readonly DateTime EpochDate = new DateTime(day: 1, year: 1970, month: 1, hour: 0, minute: 0, second: 0, kind: DateTimeKind.Utc);

    public static double GetUnixTimeStamp(DateTime value)
    {
      // Subtraction ignores Kind, so the clock reading is treated as UTC; one day after the epoch
      // gives 86400.
      return (value - UnixTimeStampHelper.EpochDate).TotalSeconds;
    }

    public static double GetUnixDate(DateTime value)
    {
      // The time of day is dropped first, so any moment on that day also gives 86400.
      return UnixTimeStampHelper.GetUnixTimeStamp(new DateTime(day: value.Day, year: value.Year, month: value.Month));
    }

    public static DateTime GetDateTime(double unixTimeStamp)
    {
      return UnixTimeStampHelper.EpochDate.AddSeconds(value: unixTimeStamp);
    }
  }
}
