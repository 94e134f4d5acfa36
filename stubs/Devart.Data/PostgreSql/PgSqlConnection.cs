// Stand-in (not the maker's code) for the maker's PostgreSQL connection: hands the work to Npgsql's NpgsqlConnection.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.PostgreSql
{
	public class PgSqlConnection : ProxyConnection
	{
		private string schema;

		static PgSqlConnection()
		{
			// The maker's driver takes DateTime values of any kind for both timestamp types.
			AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
		}

		public PgSqlConnection()
		{
		}

		public PgSqlConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		protected override DbConnection CreateInner(string connectionString) => new Npgsql.NpgsqlConnection(connectionString);

		protected override string TranslateConnectionString(Dictionary<string, string> options)
		{
			var builder = new DbConnectionStringBuilder { ConnectionString = base.TranslateConnectionString(options) };
			string value;
			if (options.TryGetValue("Schema", out value) && !string.IsNullOrEmpty(value))
				builder["Search Path"] = value;
			return builder.ConnectionString;
		}

		protected override ProxyCommand CreateProxyCommand() => new PgSqlCommand();

		// The schema the connection works in: the one set in the connection string, else the server's current schema.
		public string Schema
		{
			get
			{
				if (schema == null)
				{
					string value;
					if (ConnectionOptions.TryGetValue("Schema", out value) && !string.IsNullOrEmpty(value))
						schema = value;
					else if (State == System.Data.ConnectionState.Open)
						using (var cmd = Inner.CreateCommand())
						{
							cmd.CommandText = "SELECT current_schema()";
							schema = Convert.ToString(cmd.ExecuteScalar());
						}
				}
				return schema;
			}
		}

		protected override void OnOpened()
		{
			string protocol;
			if (ConnectionOptions.TryGetValue("SSH Host", out protocol))
				throw new NotSupportedException("SSH tunnels are not available.");
		}

		protected internal override Exception TranslateException(Exception ex)
		{
			var source = ex as Npgsql.PostgresException;
			return source == null ? ex : new PgSqlException(source.Message, source.SqlState, source);
		}
	}
}
