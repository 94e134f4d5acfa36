// Stand-in (not the maker's code) for the maker's PostgreSQL data reader: reads through Npgsql's reader; the schema table
// gives ProviderType as a PgSqlType number, and array columns report PgSqlArray as their provider-specific type.
using System;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.PostgreSql
{
	public class PgSqlDataReader : ProxyDataReader
	{
		public PgSqlDataReader(DbDataReader inner) : base(inner)
		{
		}

		public TimeSpan GetTimeSpan(int ordinal) => Inner.GetFieldValue<TimeSpan>(ordinal);

		public DateTimeOffset GetDateTimeOffset(int ordinal) => Inner.GetFieldValue<DateTimeOffset>(ordinal);

		public PgSqlTimeStamp GetPgSqlTimeStamp(int ordinal)
		{
			bool withTimeZone = Inner.GetDataTypeName(ordinal).IndexOf("with time zone", StringComparison.OrdinalIgnoreCase) >= 0;
			return new PgSqlTimeStamp(Inner.GetDateTime(ordinal), withTimeZone);
		}

		public PgSqlArray GetPgSqlArray(int ordinal) => new PgSqlArray((Array)Inner.GetValue(ordinal));

		public override Type GetProviderSpecificFieldType(int ordinal)
		{
			var type = Inner.GetFieldType(ordinal);
			return type != null && type.IsArray && type != typeof(byte[]) ? typeof(PgSqlArray) : type;
		}

		protected override int GetProviderType(string dataTypeName, Type dataType, int columnSize)
		{
			if (dataType != null && dataType.IsArray && dataType != typeof(byte[]))
				return (int)PgSqlType.Array;
			return (int)PgSqlUtils.TypeFromName(dataTypeName);
		}
	}
}
