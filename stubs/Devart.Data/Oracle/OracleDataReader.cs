// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.Oracle
{
	public class OracleDataReader : ProxyDataReader
	{
		public OracleDataReader(DbDataReader inner) : base(inner)
		{
		}

		public OracleIntervalDS GetOracleIntervalDS(int ordinal) => new OracleIntervalDS(Inner.GetFieldValue<TimeSpan>(ordinal));

		public OracleIntervalYM GetOracleIntervalYM(int ordinal) => new OracleIntervalYM(Inner.GetInt32(ordinal));

		public OracleTimeStamp GetOracleTimeStamp(int ordinal) => new OracleTimeStamp(Inner.GetDateTime(ordinal), OracleDbType.TimeStamp, TimeSpan.Zero);

		public OracleNumber GetOracleNumber(int ordinal) => new OracleNumber(Inner.GetDecimal(ordinal));

		public DateTimeOffset GetDateTimeOffset(int ordinal) => Inner.GetFieldValue<DateTimeOffset>(ordinal);

		protected override int GetProviderType(string dataTypeName, Type dataType, int columnSize)
		{
			OracleDbType type;
			return Enum.TryParse(dataTypeName, true, out type) ? (int)type : (int)OracleDbType.VarChar;
		}
	}
}
