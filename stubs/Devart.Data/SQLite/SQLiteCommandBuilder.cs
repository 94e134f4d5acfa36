// Stand-in (not the maker's code) for the maker's SQLite command builder: derives parameters from the SQL text.
namespace Devart.Data.SQLite
{
	public static class SQLiteCommandBuilder
	{
		public static void DeriveParameters(SQLiteCommand command)
		{
			Proxy.ProxyCommand.DeriveTextParameters(command);
		}
	}
}
