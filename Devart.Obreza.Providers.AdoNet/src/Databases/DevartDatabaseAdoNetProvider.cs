using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Common;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
	/// <summary>
	/// The base of the database providers (SQLite, MySQL, PostgreSQL, SQL Server, Oracle): besides the ADO.NET actions it
	/// creates, checks, drops and merges tables, deletes by condition and reads new and changed rows of a table.
	/// </summary>
	[ProviderAction(typeof(CheckObjectsAction), "CheckObjects", 20)]
	[ProviderAction(typeof(CreateObjectsAction), "CreateObjects", 21)]
	[ProviderAction(typeof(DropObjectsAction), "DropObjects", 22)]
	[ProviderAction(typeof(MergeTablesAction), "MergeTables", 23)]
	[ProviderAction(typeof(DeleteByConditionAction), "DeleteByCondition", 24)]
	[ProviderAction(typeof(ClearTrackingObjectsAction), "ClearTrackingObjects", 25)]
	[ProviderAction(typeof(SqlServerGetNewAction), "GetNewSimple", 26)]
	[ProviderAction(typeof(SqlServerGetNewAndChangedAction), "GetNewAndChangedSimple", 27)]
	[ProviderTrigger(typeof(SqlServerNewRecordTrigger), null, null, 1, false)]
	[ProviderTrigger(typeof(SqlServerNewUpdatedRecordTrigger), null, null, 2, false)]
	public abstract class DevartDatabaseAdoNetProvider : AdoNetProvider
	{
		protected DevartDatabaseAdoNetProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// Creates the component that runs a script of several statements.
		/// </summary>
		protected abstract DbScript CreateScriptComponent();

		/// <summary>
		/// Creates the bulk loader that ExecuteBatchInsert fills, on the given connection.
		/// </summary>
		public virtual DbLoader CreateBatchInsertLoader(DbConnection connection)
		{
			var loader = ConnectionProvider.CreateLoader();
			loader.Connection = connection;
			return loader;
		}

		public override async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			switch (action)
			{
				case CreateObjectsAction create:
					return await Run(c => CreateObjects(c, create, parameters), disposeProvider).ConfigureAwait(false);
				case DropObjectsAction drop:
					return await Run(c => DropObjects(c, parameters), disposeProvider).ConfigureAwait(false);
				case CheckObjectsAction check:
					return await Run(c => CheckObjects(c, check, parameters), disposeProvider).ConfigureAwait(false);
				case MergeTablesAction merge:
					return await Run(c => MergeTables(c, merge), disposeProvider).ConfigureAwait(false);
				case DeleteByConditionAction delete:
					return await Run(c => DeleteByCondition(c, delete, parameters), disposeProvider).ConfigureAwait(false);
				case ClearTrackingObjectsAction clear:
					return await Run(c => ClearTrackingObjects(c, clear, parameters), disposeProvider).ConfigureAwait(false);
				case SqlServerGetNewAction getNew:
					return await Run(c => GetNewRows(c, getNew.Table, getNew.UniqueKey, getNew.Columns, parameters), disposeProvider).ConfigureAwait(false);
				case SqlServerGetNewAndChangedAction getChanged:
					return await Run(c => GetNewRows(c, getChanged.Table, getChanged.SortColumn, getChanged.Columns, parameters), disposeProvider).ConfigureAwait(false);
			}
			return await base.Execute(action, parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
		}

		// Runs one action on a pooled connection and frees the connection afterwards.
		private async Task<IObjectReader> Run(Func<InternalConnection, Task<IObjectReader>> job, bool disposeProvider)
		{
			var connection = AcquireConnection();
			try
			{
				return await job(connection).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				throw WrapException(ex);
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		// The rows of a parameters reader: a list of objects, or a single object, as name/value pairs.
		protected static async Task<List<Dictionary<string, object>>> ReadRows(IObjectReader parameters)
		{
			var rows = new List<Dictionary<string, object>>();
			if (parameters == null)
				return rows;
			var json = await parameters.ToJsonAsync().ConfigureAwait(false);
			IEnumerable<JToken> items = json is JArray array ? array.Children() : (IEnumerable<JToken>)new[] { json };
			foreach (var item in items.OfType<JObject>())
				rows.Add(item.Properties().ToDictionary(p => p.Name, p => p.Value is JValue v ? v.Value : (object)p.Value.ToString()));
			return rows;
		}

		// The objects a parameters reader describes (a list of ObjectDto, or one).
		protected static async Task<List<ObjectDto>> ReadObjects(IObjectReader parameters)
		{
			if (parameters == null)
				return new List<ObjectDto>();
			var json = await parameters.ToJsonAsync().ConfigureAwait(false);
			if (json is JArray array)
				return array.ToObject<List<ObjectDto>>();
			return new List<ObjectDto> { json.ToObject<ObjectDto>() };
		}

		private async Task<int> RunScript(InternalConnection connection, string script, bool ignoreFailedDrop = false)
		{
			var component = CreateScriptComponent();
			component.Connection = connection.Connection;
			component.ScriptText = script;
			if (ignoreFailedDrop)
				component.Error += (sender, e) => e.Ignore = e.Text.StartsWith("DROP ", StringComparison.OrdinalIgnoreCase);
			return await Task.Run(() => component.Execute()).ConfigureAwait(false);
		}

		private static IObjectReader NameResult(IEnumerable<Dictionary<object, object>> rows, params string[] columns)
		{
			var reader = new DictionaryObjectReader(rows.ToList()) { Schema = new ObjectReaderSchema() };
			foreach (var column in columns)
				reader.Schema.Add(column, column == "Name" ? ObjectReaderFieldType.String : ObjectReaderFieldType.Boolean);
			return reader;
		}

		private bool Exists(InternalConnection connection, string name)
		{
			try
			{
				using (var cmd = ConnectionProvider.CreateCommand(connection.Connection))
				{
					cmd.CommandText = "SELECT * FROM " + SqlGenerator.GetValidTableName(name) + " WHERE 1 = 0";
					cmd.ExecuteNonQuery();
				}
				return true;
			}
			catch (DbException) when (connection.Connection.State == System.Data.ConnectionState.Open)
			{
				return false;
			}
		}

		/// <summary>
		/// Creates each table of the parameters (recreating it when asked), then the change tracking objects when a
		/// tracking key is given.
		/// </summary>
		protected virtual async Task<IObjectReader> CreateObjects(InternalConnection connection, CreateObjectsAction action, IObjectReader parameters)
		{
			var objects = await ReadObjects(parameters).ConfigureAwait(false);
			var result = new List<Dictionary<object, object>>();
			foreach (var table in objects)
			{
				bool exists = Exists(connection, table.Name);
				if (exists && action.Recreate)
				{
					await RunScript(connection, SqlGenerator.GetDropTableText(table)).ConfigureAwait(false);
					exists = false;
				}
				if (!exists)
					await RunScript(connection, SqlGenerator.GetCreateTableText(table, action.CreateForeignKeys)).ConfigureAwait(false);
				result.Add(new Dictionary<object, object> { { "Name", table.Name }, { "Created", !exists } });
			}
			if (!string.IsNullOrEmpty(action.TrackingKey))
				await RunScript(connection, SqlGenerator.GetTrackingSql_Init(objects), true).ConfigureAwait(false);
			return NameResult(result, "Name", "Created");
		}

		/// <summary>
		/// Drops each table of the parameters that exists.
		/// </summary>
		protected virtual async Task<IObjectReader> DropObjects(InternalConnection connection, IObjectReader parameters)
		{
			var result = new List<Dictionary<object, object>>();
			foreach (var table in await ReadObjects(parameters).ConfigureAwait(false))
			{
				bool exists = Exists(connection, table.Name);
				if (exists)
					await RunScript(connection, SqlGenerator.GetDropTableText(table)).ConfigureAwait(false);
				result.Add(new Dictionary<object, object> { { "Name", table.Name }, { "Dropped", exists } });
			}
			return NameResult(result, "Name", "Dropped");
		}

		/// <summary>
		/// Tells for each table of the parameters whether it exists and, when CheckSchema is set, whether its columns
		/// match the described ones (CompareFields gives 0 for a match; removed columns count only without IgnoreRemovedColumns).
		/// </summary>
		protected virtual async Task<IObjectReader> CheckObjects(InternalConnection connection, CheckObjectsAction action, IObjectReader parameters)
		{
			var result = new List<Dictionary<object, object>>();
			foreach (var table in await ReadObjects(parameters).ConfigureAwait(false))
			{
				bool exists = Exists(connection, table.Name), valid = exists;
				if (exists && action.CheckSchema && table.Columns != null)
				{
					var actual = ConnectionProvider.GetObject(connection.Connection, table.Name, new Dictionary<string, string> { { "IncludeFields", bool.TrueString } }).Columns ?? new FieldDto[0];
					foreach (var column in table.Columns)
					{
						var match = actual.FirstOrDefault(c => string.Equals(c.Name, column.Name, StringComparison.OrdinalIgnoreCase));
						if (match == null || (action.CheckColumnSchema && CompareFields(match, column) != 0))
							valid = false;
					}
					if (!action.IgnoreRemovedColumns && actual.Any(c => !table.Columns.Any(t => string.Equals(t.Name, c.Name, StringComparison.OrdinalIgnoreCase))))
						valid = false;
				}
				result.Add(new Dictionary<object, object> { { "Name", table.Name }, { "Exists", exists }, { "Valid", valid } });
			}
			return NameResult(result, "Name", "Exists", "Valid");
		}

		/// <summary>
		/// 0 when the actual column (target) has the described column's (source) name, key and data type; else -1.
		/// </summary>
		protected virtual int CompareFields(FieldDto target, FieldDto source)
		{
			return string.Equals(source.Name, target.Name, StringComparison.OrdinalIgnoreCase) && source.PrimaryKey == target.PrimaryKey && source.DataType == target.DataType ? 0 : -1;
		}

		/// <summary>
		/// Inserts, updates or deletes the rows of ToTable from FromTable, as Operation says.
		/// </summary>
		protected virtual async Task<IObjectReader> MergeTables(InternalConnection connection, MergeTablesAction action)
		{
			string sql;
			switch ((action.Operation ?? string.Empty).ToLowerInvariant())
			{
				case "insert":
					sql = SqlGenerator.GenerateMergeTablesSql_Insert(action.ToTable, action.FromTable, action.Dirty, action.KeyColumns);
					break;
				case "update":
					sql = SqlGenerator.GenerateMergeTablesSql_Update(action.ToTable, action.FromTable, action.KeyColumns);
					break;
				case "delete":
					sql = SqlGenerator.GenerateMergeTablesSql_Delete(action.ToTable, action.FromTable, action.KeyColumns);
					break;
				default:
					throw new ProviderException("Unknown merge operation: " + action.Operation + ".");
			}
			int rows = await RunScript(connection, sql).ConfigureAwait(false);
			return RowsAffected(rows);
		}

		private static IObjectReader RowsAffected(int rows)
		{
			var properties = new ObjectReaderProperties();
			properties.SetRowsAffected(rows);
			return new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema(), Properties = properties };
		}

		/// <summary>
		/// Deletes, for each row of the parameters, the table rows whose columns compare to the row's values with the
		/// given operators (equality by default).
		/// </summary>
		protected virtual async Task<IObjectReader> DeleteByCondition(InternalConnection connection, DeleteByConditionAction action, IObjectReader parameters)
		{
			int total = 0;
			foreach (var row in await ReadRows(parameters).ConfigureAwait(false))
			{
				var values = row.Select((pair, i) => new ParameterValue(SqlGenerator.ValidateColumnName(pair.Key), pair.Value ?? DBNull.Value, ObjectReaderFieldType.String, i)).ToList();
				using (var command = GenerateDeleteCommand(connection, action.Table, values, action.Operators))
					total += await command.ExecuteNonQueryAsync().ConfigureAwait(false);
			}
			return RowsAffected(total);
		}

		/// <summary>
		/// Removes the change tracking records of the parameters' tables up to EndDate.
		/// </summary>
		protected virtual async Task<IObjectReader> ClearTrackingObjects(InternalConnection connection, ClearTrackingObjectsAction action, IObjectReader parameters)
		{
			int rows = 0;
			foreach (var table in await ReadObjects(parameters).ConfigureAwait(false))
				rows += await RunScript(connection, SqlGenerator.GetTrackingSql_Truncate(table, action.EndDate)).ConfigureAwait(false);
			return RowsAffected(rows);
		}

		/// <summary>
		/// Reads the rows of table whose key column is above the last value the parameters carry under that column's
		/// name (all rows when there is none), in key order.
		/// </summary>
		protected virtual async Task<IObjectReader> GetNewRows(InternalConnection connection, string table, string keyColumn, string[] columns, IObjectReader parameters)
		{
			var last = (await ReadRows(parameters).ConfigureAwait(false)).Select(r => r.TryGetValue(keyColumn, out var v) ? v : null).LastOrDefault(v => v != null);
			using (var command = ConnectionProvider.CreateCommand(connection.Connection))
			{
				var select = columns != null && columns.Length > 0 ? string.Join(", ", columns.Select(SqlGenerator.Quote)) : "*";
				command.CommandText = "SELECT " + select + " FROM " + SqlGenerator.GetValidTableName(table);
				if (last != null)
				{
					var parameter = command.CreateParameter();
					parameter.ParameterName = GetParameterName("last");
					parameter.Value = last;
					command.Parameters.Add(parameter);
					command.CommandText += " WHERE " + SqlGenerator.Quote(keyColumn) + " > " + parameter.ParameterName;
				}
				command.CommandText += " ORDER BY " + SqlGenerator.Quote(keyColumn);
				var rows = new List<Dictionary<object, object>>();
				var schema = new ObjectReaderSchema();
				using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
				{
					for (int i = 0; i < reader.FieldCount; i++)
						schema.Add(reader.GetName(i), ConnectionProvider.TypeToEtlType(reader.GetFieldType(i), reader.GetDataTypeName(i)).ToObjectReaderFieldType());
					while (await reader.ReadAsync().ConfigureAwait(false))
					{
						var row = new Dictionary<object, object>();
						for (int i = 0; i < reader.FieldCount; i++)
							row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
						rows.Add(row);
					}
				}
				return new DictionaryObjectReader(rows) { Schema = schema };
			}
		}
	}
}
