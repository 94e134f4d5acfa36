// Stand-in (not the maker's code; see README.txt): what a SQL-shim provider tells its connections: its factory,
// monitor, how its connection string is read and which connector service a connection opens.
using System.Data.Common;
using Devart.Common;

namespace Devart.Data
{
	public abstract class SqlShimConnectionFactory
	{
		public abstract DbProviderFactory ProviderFactory { get; }

		internal abstract DbMonitor MonitorInstance { get; }

		protected abstract DbConnectionOptions CreateConnectionOptions(string connectionString, DbConnectionOptions previous);

		internal abstract IService CreateService(SqlShimConnectionOptions options);

		protected abstract string DataSourceProductName { get; }

		internal string ProductName => DataSourceProductName;

		internal SqlShimConnectionOptions GetOptions(string connectionString, DbConnectionOptions previous)
		{
			return (SqlShimConnectionOptions)CreateConnectionOptions(connectionString, previous);
		}

		internal SqlShimInternalConnection Open(SqlShimConnectionOptions options)
		{
			var connection = new SqlShimInternalConnection(this, options);
			connection.Open();
			return connection;
		}
	}
}
