// Stand-in (not the maker's code) for the maker's PostgreSQL timestamp value.
using System;

namespace Devart.Data.PostgreSql
{
	public struct PgSqlTimeStamp
	{
		public PgSqlTimeStamp(DateTime value, bool withTimeZone)
		{
			Value = value;
			WithTimeZone = withTimeZone;
		}

		public DateTime Value { get; }

		public bool WithTimeZone { get; }
	}
}
