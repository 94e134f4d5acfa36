// Stand-in (not the maker's code) for the maker's SQLite command: runs through Mono.Data.Sqlite.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SQLite
{
	public class SQLiteCommand : ProxyCommand
	{
		public SQLiteCommand()
		{
		}

		public SQLiteCommand(string commandText, SQLiteConnection connection) : base(commandText, connection)
		{
		}

		protected override ProxyParameter CreateProxyParameter() => new SQLiteParameter();

		protected override ProxyDataReader CreateProxyReader(DbDataReader reader) => new SQLiteDataReader(reader);

		// Mono.Data.Sqlite matches a parameter by its full name, prefix included.
		protected override void CopyParameter(ProxyParameter source, DbParameter target)
		{
			base.CopyParameter(source, target);
			var name = target.ParameterName;
			if (name.Length > 0 && name[0] != ':' && name[0] != '@' && name[0] != '$')
				target.ParameterName = (CommandText.Contains(":" + name) ? ":" : "@") + name;
		}
	}
}
