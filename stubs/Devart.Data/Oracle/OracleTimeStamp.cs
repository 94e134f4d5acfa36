// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;

namespace Devart.Data.Oracle
{
	public struct OracleTimeStamp
	{
		public OracleTimeStamp(DateTime value, OracleDbType timeStampType, TimeSpan timeZoneOffset)
		{
			Value = value;
			TimeStampType = timeStampType;
			TimeZoneOffset = timeZoneOffset;
		}

		public DateTime Value { get; }

		public OracleDbType TimeStampType { get; }

		public TimeSpan TimeZoneOffset { get; }
	}
}
