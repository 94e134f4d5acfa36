// Stand-in (not the maker's code) for the maker's PostgreSQL command builder: derives parameters from the SQL text, or
// from the server through Npgsql for stored functions.
namespace Devart.Data.PostgreSql
{
	public static class PgSqlCommandBuilder
	{
		public static void DeriveParameters(PgSqlCommand command)
		{
			Proxy.ProxyCommand.DeriveParameters(command, c => Npgsql.NpgsqlCommandBuilder.DeriveParameters((Npgsql.NpgsqlCommand)c));
		}
	}
}
