// Stand-in (not the maker's code) for the maker's SQL Server data reader: reads through System.Data.SqlClient's reader,
// whose schema table already gives ProviderType as a SqlDbType number.
using System;
using System.Data;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SqlServer
{
	public class SqlDataReader : ProxyDataReader
	{
		public SqlDataReader(DbDataReader inner) : base(inner)
		{
		}

		public DateTimeOffset GetDateTimeOffset(int ordinal) => ((System.Data.SqlClient.SqlDataReader)Inner).GetDateTimeOffset(ordinal);

		public TimeSpan GetTimeSpan(int ordinal) => ((System.Data.SqlClient.SqlDataReader)Inner).GetTimeSpan(ordinal);

		protected override int GetProviderType(string dataTypeName, Type dataType, int columnSize)
		{
			SqlDbType type;
			return Enum.TryParse(dataTypeName, true, out type) ? (int)type : (int)SqlDbType.Variant;
		}
	}
}
