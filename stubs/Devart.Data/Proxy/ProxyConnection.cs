// Stand-in helper (not the maker's code): the base of the stand-in connections in Devart.Data.*. It holds a connection
// of a served ADO.NET package (MySqlConnector, Npgsql, Mono.Data.Sqlite, System.Data.SqlClient) and hands every call on to it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Devart.Data.Proxy
{
	public abstract class ProxyConnection : DbConnection
	{
		private string connectionString = string.Empty;
		private DbConnection inner;
		internal ProxyTransaction ActiveTransaction;

		// Keys the stand-in builders accept besides the served package's own; they are taken out before the rest is handed on.
		protected static readonly string[] OwnKeys = { "Initialization Command", "Unicode", "Schema", "Protocol", "Attach", "SSH Host", "SSH Port", "SSH User", "SSH Password", "SSH Private Key", "SSH Passphrase", "SSH Authentication Type" };

		public DbConnection Inner
		{
			get
			{
				if (inner == null)
					inner = CreateInner(TranslateConnectionString(ConnectionOptions));
				return inner;
			}
		}

		protected Dictionary<string, string> ConnectionOptions { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		protected abstract DbConnection CreateInner(string connectionString);

		protected abstract ProxyCommand CreateProxyCommand();

		// Builds the served package's connection string from the stand-in's options.
		protected virtual string TranslateConnectionString(Dictionary<string, string> options)
		{
			var builder = new DbConnectionStringBuilder();
			foreach (var pair in options)
				if (!Array.Exists(OwnKeys, k => string.Equals(k, pair.Key, StringComparison.OrdinalIgnoreCase)))
					builder[pair.Key] = pair.Value;
			return builder.ConnectionString;
		}

		public string InitializationCommand
		{
			get { string value; return ConnectionOptions.TryGetValue("Initialization Command", out value) ? value : null; }
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value ?? string.Empty;
				var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
				var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string key in builder.Keys)
					options[key] = Convert.ToString(builder[key]);
				ConnectionOptions = options;
				if (inner != null)
				{
					inner.Dispose();
					inner = null;
				}
			}
		}

		public override string Database => Inner.Database;

		public override string DataSource => Inner.DataSource;

		public override string ServerVersion => Inner.ServerVersion;

		public override ConnectionState State => inner == null ? ConnectionState.Closed : inner.State;

		public override int ConnectionTimeout => Inner.ConnectionTimeout;

		public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

		public override void Open()
		{
			Inner.Open();
			OnOpened();
			var init = InitializationCommand;
			if (!string.IsNullOrEmpty(init))
			{
				using (var cmd = Inner.CreateCommand())
				{
					cmd.CommandText = init;
					cmd.ExecuteNonQuery();
				}
			}
		}

		protected virtual void OnOpened()
		{
		}

		public override void Close()
		{
			ActiveTransaction = null;
			inner?.Close();
		}

		public bool Ping()
		{
			try
			{
				using (var cmd = Inner.CreateCommand())
				{
					cmd.CommandText = "SELECT 1";
					cmd.ExecuteScalar();
				}
				return true;
			}
			catch (DbException)
			{
				return false;
			}
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			var transaction = Inner.BeginTransaction(isolationLevel);
			ActiveTransaction = new ProxyTransaction(this, transaction);
			return ActiveTransaction;
		}

		protected override DbCommand CreateDbCommand()
		{
			var command = CreateProxyCommand();
			command.Connection = this;
			return command;
		}

		public override DataTable GetSchema() => Inner.GetSchema();

		public override DataTable GetSchema(string collectionName) => Inner.GetSchema(collectionName);

		public override DataTable GetSchema(string collectionName, string[] restrictionValues) => Inner.GetSchema(collectionName, restrictionValues);

		// Turns an exception of the served package into the stand-in's own exception type; the base keeps it.
		protected internal virtual Exception TranslateException(Exception ex)
		{
			return ex;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && inner != null)
			{
				inner.Dispose();
				inner = null;
			}
			base.Dispose(disposing);
		}
	}
}
