// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;
using System.Data.Common;

namespace Devart.Data.Oracle
{
	public class OracleException : DbException
	{
		public OracleException(string message, int code) : base(message)
		{
			Code = code;
		}

		public int Code { get; }
	}
}
