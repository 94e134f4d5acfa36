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
			// "DataSource" is read as "Data Source".
			object dataSource;
			if (builder.TryGetValue("DataSource", out dataSource))
			{
				builder.Remove("DataSource");
				builder["Data Source"] = dataSource;
			}
			if (builder.TryGetValue("Data Source", out dataSource))
				builder["Data Source"] = MapSharedMemoryDatabase(Convert.ToString(dataSource));
			return builder.ConnectionString;
		}

		private static readonly HashSet<string> sharedMemoryFiles = new HashSet<string>();

		// Mono.Data.Sqlite opens no URI file names, so a shared in-memory database ("file:NAME?mode=memory&cache=shared",
		// one database for every connection of that name, kept while the pool holds it) becomes a scratch file of that
		// name in the temporary folder, removed when the process (or application domain) ends.
		private static string MapSharedMemoryDatabase(string dataSource)
		{
			if (!dataSource.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || dataSource.IndexOf("mode=memory", StringComparison.OrdinalIgnoreCase) < 0)
				return dataSource;
			int query = dataSource.IndexOf('?');
			string name = dataSource.Substring(5, (query < 0 ? dataSource.Length : query) - 5);
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sqlite-memory-" + name + ".db");
			lock (sharedMemoryFiles)
			{
				if (sharedMemoryFiles.Count == 0)
				{
					EventHandler remove = (sender, e) =>
					{
						lock (sharedMemoryFiles)
							foreach (string file in sharedMemoryFiles)
								try { System.IO.File.Delete(file); } catch (System.IO.IOException) { }
					};
					AppDomain.CurrentDomain.ProcessExit += remove;
					AppDomain.CurrentDomain.DomainUnload += remove;
				}
				if (sharedMemoryFiles.Add(path))
					try { System.IO.File.Delete(path); } catch (System.IO.IOException) { } // left by a process that did not end cleanly
			}
			return path;
		}

		protected override ProxyCommand CreateProxyCommand() => new SQLiteCommand();

		public new SQLiteCommand CreateCommand() => (SQLiteCommand)base.CreateCommand();

		public new SQLiteTransaction BeginTransaction() => BeginTransaction(System.Data.IsolationLevel.Unspecified);

		public new SQLiteTransaction BeginTransaction(System.Data.IsolationLevel isolationLevel)
		{
			var transaction = new SQLiteTransaction(this, Inner.BeginTransaction(isolationLevel));
			ActiveTransaction = transaction;
			return transaction;
		}

		protected override void OnOpened()
		{
			string value;
			if (ConnectionOptions.TryGetValue("Encryption", out value) && value != EncryptionMode.None.ToString())
				throw new NotSupportedException("Encrypted SQLite databases are not available.");
		}

		private readonly List<SQLiteFunctionBinding> functions = new List<SQLiteFunctionBinding>();

		/// <summary>Makes the function callable in SQL on this open connection.</summary>
		public void RegisterFunction(SQLiteFunction function)
		{
			if (State != System.Data.ConnectionState.Open)
				Open();
			functions.Add(SQLiteFunctionBinding.Bind(function, this, (Mono.Data.Sqlite.SqliteConnection)Inner));
		}

		protected internal override Exception TranslateException(Exception ex)
		{
			var source = ex as Mono.Data.Sqlite.SqliteException;
			return source == null ? ex : new SQLiteException(source.Message, (SQLiteErrorCode)(int)source.ErrorCode, source);
		}
	}
}
