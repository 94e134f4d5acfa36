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

		public new SQLiteConnection Connection
		{
			get { return (SQLiteConnection)base.Connection; }
			set { base.Connection = value; }
		}

		public new SQLiteParameterCollection Parameters => new SQLiteParameterCollection(base.Parameters);

		public new SQLiteParameter CreateParameter() => (SQLiteParameter)CreateDbParameter();

		public new SQLiteDataReader ExecuteReader() => (SQLiteDataReader)ExecuteDbDataReader(System.Data.CommandBehavior.Default);

		public new SQLiteDataReader ExecuteReader(System.Data.CommandBehavior behavior) => (SQLiteDataReader)ExecuteDbDataReader(behavior);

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
