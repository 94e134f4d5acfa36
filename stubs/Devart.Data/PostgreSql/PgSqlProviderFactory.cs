// Stand-in (not the maker's code) for the maker's PostgreSQL provider factory: creates the stand-in PostgreSQL classes.
using Devart.Data.Proxy;

namespace Devart.Data.PostgreSql
{
	public sealed class PgSqlProviderFactory : ProxyProviderFactory<PgSqlConnection, PgSqlCommand, PgSqlParameter, PgSqlConnectionStringBuilder>
	{
		public static readonly PgSqlProviderFactory Instance = new PgSqlProviderFactory();
	}
}
