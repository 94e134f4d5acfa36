// Stand-in (not the maker's code) for the maker's MySQL command builder: derives parameters from the SQL text, or from
// the server through MySqlConnector for stored procedures.
namespace Devart.Data.MySql
{
	public static class MySqlCommandBuilder
	{
		public static void DeriveParameters(MySqlCommand command)
		{
			Proxy.ProxyCommand.DeriveParameters(command, c => MySqlConnector.MySqlCommandBuilder.DeriveParameters((MySqlConnector.MySqlCommand)c));
		}
	}
}
