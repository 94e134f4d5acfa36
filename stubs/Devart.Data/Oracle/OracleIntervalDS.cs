// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;

namespace Devart.Data.Oracle
{
	public struct OracleIntervalDS
	{
		private readonly TimeSpan value;

		public OracleIntervalDS(TimeSpan value)
		{
			this.value = value;
		}

		public override string ToString() => value.ToString();
	}
}
