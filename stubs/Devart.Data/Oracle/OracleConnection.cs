// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.Oracle
{
	public class OracleConnection : ProxyConnection
	{
		public OracleConnection()
		{
		}

		public OracleConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		protected override DbConnection CreateInner(string connectionString)
		{
			throw new NotSupportedException("No Oracle client is available.");
		}

		protected override ProxyCommand CreateProxyCommand() => new OracleCommand();

		public string UserId
		{
			get { string value; return ConnectionOptions.TryGetValue("User Id", out value) ? value : null; }
		}

		public Version ShortServerVersion => State == System.Data.ConnectionState.Open ? new Version(ServerVersion) : null;
	}
}
