// Stand-in (not the maker's code) for the maker's SQL Server command builder: derives parameters from the SQL text, or
// from the server through SqlClient for stored procedures.
namespace Devart.Data.SqlServer
{
	public static class SqlCommandBuilder
	{
		public static void DeriveParameters(SqlCommand command)
		{
			Proxy.ProxyCommand.DeriveParameters(command, c => System.Data.SqlClient.SqlCommandBuilder.DeriveParameters((System.Data.SqlClient.SqlCommand)c));
		}
	}
}
