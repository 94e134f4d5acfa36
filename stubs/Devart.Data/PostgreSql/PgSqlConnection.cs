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

		// The foreign-key collections the PostgreSQL connection provider reads: ReferencingKeys (restrictions: schema,
		// table, -, -, referenced schema, referenced table) and, per key, Indexes (schema, table, key name) with the
		// key's columns and the columns they reference. Other collections are Npgsql's.
		public override System.Data.DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			string At(int i) => restrictionValues != null && restrictionValues.Length > i ? restrictionValues[i] : null;
			if (string.Equals(collectionName, "ReferencingKeys", StringComparison.OrdinalIgnoreCase))
				return Query(@"SELECT tc.constraint_name AS column_name, tc.table_schema AS schema_name, tc.table_name AS object_name,
  ctu.table_schema AS foreign_table_schema, ctu.table_name AS foreign_table_name
FROM information_schema.table_constraints tc
JOIN information_schema.constraint_table_usage ctu ON ctu.constraint_schema = tc.constraint_schema AND ctu.constraint_name = tc.constraint_name
WHERE tc.constraint_type = 'FOREIGN KEY'
  AND (@s::text IS NULL OR tc.table_schema = @s) AND (@t::text IS NULL OR tc.table_name = @t)
  AND (@rs::text IS NULL OR ctu.table_schema = @rs) AND (@rt::text IS NULL OR ctu.table_name = @rt)
ORDER BY tc.constraint_name", ("s", At(0)), ("t", At(1)), ("rs", At(4)), ("rt", At(5)));
			if (string.Equals(collectionName, "Indexes", StringComparison.OrdinalIgnoreCase))
				return Query(@"SELECT kcu.column_name, ccu.column_name AS expression
FROM information_schema.key_column_usage kcu
JOIN information_schema.constraint_column_usage ccu ON ccu.constraint_schema = kcu.constraint_schema AND ccu.constraint_name = kcu.constraint_name
WHERE kcu.table_schema = @s AND kcu.table_name = @t AND kcu.constraint_name = @k
ORDER BY kcu.ordinal_position", ("s", At(0)), ("t", At(1)), ("k", At(2)));
			return base.GetSchema(collectionName, restrictionValues);
		}

		private System.Data.DataTable Query(string sql, params (string Name, string Value)[] parameters)
		{
			using (var cmd = Inner.CreateCommand())
			{
				cmd.CommandText = sql;
				foreach (var p in parameters)
				{
					var parameter = cmd.CreateParameter();
					parameter.ParameterName = p.Name;
					parameter.DbType = System.Data.DbType.String;
					parameter.Value = (object)p.Value ?? DBNull.Value;
					cmd.Parameters.Add(parameter);
				}
				var table = new System.Data.DataTable();
				using (var reader = cmd.ExecuteReader())
					table.Load(reader);
				return table;
			}
		}

		/// <summary>
		/// Devart's own PostgreSQL provider tunnels through SSH when an SSH host is given; this
		/// stub throws NotSupportedException whenever the SSH Host option is present.
		/// </summary>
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
