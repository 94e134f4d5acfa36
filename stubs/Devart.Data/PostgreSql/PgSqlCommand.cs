// Stand-in (not the maker's code) for the maker's PostgreSQL command: runs through Npgsql.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.PostgreSql
{
	public class PgSqlCommand : ProxyCommand
	{
		public PgSqlCommand()
		{
		}

		public PgSqlCommand(string commandText, PgSqlConnection connection) : base(commandText, connection)
		{
		}

		// Npgsql runs every command unprepared unless Prepare is called, so the flag is only kept.
		public bool UnpreparedExecute { get; set; }

		protected override ProxyParameter CreateProxyParameter() => new PgSqlParameter();

		protected override ProxyDataReader CreateProxyReader(DbDataReader reader) => new PgSqlDataReader(reader);

		protected override string GetInnerCommandText()
		{
			if (CommandType == System.Data.CommandType.TableDirect)
				return "SELECT * FROM " + CommandText;
			return base.GetInnerCommandText();
		}
	}
}
