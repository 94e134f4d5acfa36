// Stand-in (not the maker's code) for the maker's SQLite connection: hands the work to Mono.Data.Sqlite's
// SqliteConnection. Encrypted databases are not available through it and are refused.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SQLite
{
	public class SQLiteConnection : ProxyConnection
	{
		public SQLiteConnection()
		{
		}

		public SQLiteConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		protected override DbConnection CreateInner(string connectionString) => new Mono.Data.Sqlite.SqliteConnection(connectionString);

		protected override string TranslateConnectionString(Dictionary<string, string> options)
		{
			var builder = new DbConnectionStringBuilder { ConnectionString = base.TranslateConnectionString(options) };
			builder.Remove("Encryption");
			builder.Remove("Min Pool Size");
			return builder.ConnectionString;
		}

		protected override ProxyCommand CreateProxyCommand() => new SQLiteCommand();

		public new SQLiteCommand CreateCommand() => (SQLiteCommand)base.CreateCommand();

		protected override void OnOpened()
		{
			string value;
			if (ConnectionOptions.TryGetValue("Encryption", out value) && value != EncryptionMode.None.ToString())
				throw new NotSupportedException("Encrypted SQLite databases are not available.");
		}

		protected internal override Exception TranslateException(Exception ex)
		{
			var source = ex as Mono.Data.Sqlite.SqliteException;
			return source == null ? ex : new SQLiteException(source.Message, (SQLiteErrorCode)(int)source.ErrorCode, source);
		}
	}
}
