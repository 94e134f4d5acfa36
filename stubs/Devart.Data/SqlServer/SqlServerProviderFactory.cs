// Stand-in (not the maker's code) for the maker's SQL Server provider factory: creates the stand-in SQL Server classes.
using Devart.Data.Proxy;

namespace Devart.Data.SqlServer
{
	public sealed class SqlServerProviderFactory : ProxyProviderFactory<SqlConnection, SqlCommand, SqlParameter, SqlConnectionStringBuilder>
	{
		public static readonly SqlServerProviderFactory Instance = new SqlServerProviderFactory();
	}
}
