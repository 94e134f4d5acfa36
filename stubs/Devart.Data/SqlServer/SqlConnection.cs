// Stand-in (not the maker's code) for the maker's SQL Server connection: hands the work to the framework's
// System.Data.SqlClient.SqlConnection.
using System;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SqlServer
{
	public class SqlConnection : ProxyConnection
	{
		public SqlConnection()
		{
		}

		public SqlConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		protected override DbConnection CreateInner(string connectionString) => new System.Data.SqlClient.SqlConnection(connectionString);

		protected override ProxyCommand CreateProxyCommand() => new SqlCommand();

		public new SqlCommand CreateCommand() => (SqlCommand)base.CreateCommand();

		protected internal override Exception TranslateException(Exception ex)
		{
			var source = ex as System.Data.SqlClient.SqlException;
			return source == null ? ex : new SqlException(source.Message, source.Class, source.State, source.Number, source);
		}
	}
}
