// Stand-in (not the maker's code) for the maker's SQLite date-time value: Parse reads the text form
// SQLite stores dates in (ISO 8601, as written by SQLite's date functions and by the cache).
using System;
using System.Globalization;

namespace Devart.Data.SQLite
{
	public struct SQLiteDateTime
	{
		private static readonly string[] Formats =
		{
			"yyyy-MM-dd HH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
			"yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm", "yyyy-MM-dd"
		};

		public SQLiteDateTime(DateTime value)
		{
			Value = value;
		}

		public DateTime Value { get; }

		public static SQLiteDateTime Parse(string text)
		{
			DateTime value;
			if (DateTime.TryParseExact(text, Formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.RoundtripKind, out value))
				return new SQLiteDateTime(value);
			return new SQLiteDateTime(DateTime.Parse(text, CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			return Value.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
		}
	}
}
