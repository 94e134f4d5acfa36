using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.Providers.AdoNet
{
	[ProviderAction(typeof(GenerateCommandTextAction), ProviderActionType.GenerateCommandText, Internal = true)]
	[ProviderAction(typeof(GetObjectsAction), ProviderActionType.GetObjects)]
	[ProviderAction(typeof(ExecuteQueryModelAction), ProviderActionType.ExecuteQueryModel)]
	[ProviderAction(typeof(ExecuteModificationModelAction), ProviderActionType.ExecuteModificationModel, Internal = true)]
	[ProviderAction(typeof(ExecuteCommandAction), ProviderActionType.ExecuteCommand)]
	[ProviderAction(typeof(TestAction), ProviderActionType.Test)]
	[ProviderAction(typeof(GetObjectAction), ProviderActionType.GetObject)]
	[ProviderAction(typeof(DeriveCommandParametersAction), ProviderActionType.DeriveCommandParameters, Internal = true)]
	[ProviderAction(typeof(GetReservedWordsAction), ProviderActionType.GetReservedWords, Internal = true)]
	[ProviderAction(typeof(InsertAction), ProviderActionType.Insert)]
	[ProviderAction(typeof(SingleInsertAction), "SingleInsert", ProviderActionType.SingleInsert)]
	[ProviderAction(typeof(SingleUpdateAction), "SingleUpdate", ProviderActionType.SingleUpdate)]
	[ProviderAction(typeof(SingleDeleteAction), "SingleDelete", ProviderActionType.SingleDelete)]
	[ProviderAction(typeof(LookupAction), ProviderActionType.Lookup)]
	[ProviderAction(typeof(GetDataSourceDescriptionAction), ProviderActionType.GetDataSourceDescription, Internal = true)]
	[ProviderAction(typeof(UpdateAction), ProviderActionType.Update)]
	[ProviderAction(typeof(DeleteAction), ProviderActionType.Delete)]
	public abstract partial class AdoNetProvider : Provider, IActionProvider
	{
		protected bool SupportNestedObjects;
		protected const string BatchRowReportErrorField = "$$error$$";

		protected PropertiesDto connectionProperties;
		private AdoNetConnectionProvider connectionProviderField;
		private ISQLGenerator sqlGeneratorField;

		protected static JsonSerializerSettings serializerSettings;
		protected List<InternalConnection> connections;

		static AdoNetProvider()
		{
			serializerSettings = new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.None,
					DateTimeZoneHandling = DateTimeZoneHandling.Utc,
					ContractResolver = new CamelCasePropertyNamesContractResolver()
				};
			serializerSettings.Converters.Add(new FilterConverter());
			serializerSettings.Converters.Add(new FilterTypeConverter());
			serializerSettings.Converters.Add(new ExpressionTypeConverter());
			serializerSettings.Converters.Add(new ExpressionConverter());
			serializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
		}

		public AdoNetProvider(IDictionary<string, object> parameters)
		{
			connections = new List<InternalConnection>();
			connectionProperties = InitParameters(parameters);
			SupportNestedObjects = connectionProperties.GetOrDefault("SupportNestedObjects", false);
		}

		protected virtual PropertiesDto InitParameters(IDictionary<string, object> parameters)
		{
			return new PropertiesDto(parameters, StringComparer.OrdinalIgnoreCase);
		}

		protected virtual AdoNetConnectionProvider ConnectionProvider
		{
			get
			{
				if (connectionProviderField == null)
				{
					connectionProviderField = GetConnectionProvider();
				}
				return connectionProviderField;
			}
		}

		protected abstract ISQLGenerator GetSqlGenerator();

		protected virtual ISQLGenerator SqlGenerator
		{
			get
			{
				if (sqlGeneratorField == null)
				{
					sqlGeneratorField = GetSqlGenerator();
				}
				return sqlGeneratorField;
			}
		}

		protected abstract AdoNetConnectionProvider GetConnectionProvider();

		protected virtual bool IsCaseSensitive
		{
			get
			{
				return connectionProperties.GetOrDefault("IsCaseSensitive", false);
			}
		}

		protected abstract SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection);

		protected virtual bool IsBatchLookup
		{
			get { return false; }
		}

#if ADONET_SECOND_COPY // left out: AdoNetProvider.CommandText.cs holds the copy of Execute(name, ...) that is built
		public override async Task<IObjectReader> Execute(string name, Dictionary<string, object> options, IObjectReader parameters, CancellationToken cancellationToken = default(CancellationToken), ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			if (actionBehaviour.HasFlag(ProviderActionBehaviour.Queue))
			{
				actionBehaviour = ProviderActionBehaviour.None;
			}
			return await Execute(
				GetProviderAction(name),
				parameters,
				cancellationToken,
				actionBehaviour,
				disposeProvider);
		}
#endif

		public virtual async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			return await base.Execute(action, parameters, cancellationToken, actionBehaviour, disposeProvider);
		}

		protected Devart.Obreza.ProviderException WrapException(Exception ex)
		{
			if (ex is ProviderException)
				return (Devart.Obreza.ProviderException)ex;
			return new Devart.Obreza.ProviderException(ex.Message, ex)
				{
					IsFatal = IsFatalException(ex),
					ErrorCode = (long)GetProviderErrorCode(ex)
				};
		}

		protected virtual ProviderErrorCodes GetProviderErrorCode(Exception ex)
		{
			return ProviderErrorCodes.None;
		}

		protected virtual bool IsFatalException(Exception ex)
		{
			return false;
		}

		protected virtual async Task<IObjectReader> InternalExecute(Func<InternalConnection, Task<IObjectReader>> action, Dictionary<string, object> options, CancellationToken cancellationToken, ObjectReaderProperties properties, bool dispose, bool useLocalFailover = true)
		{
			InternalConnection connection = null;

			try
			{
				lock (connections)
				{
					var freeConnection = connections.FirstOrDefault(c => !c.IsBusy);
					if (freeConnection == null)
					{
						freeConnection = new InternalConnection
						{
							Connection = ConnectionProvider.CreateConnection(),
							IsBusy = true
						};
						connections.Add(freeConnection);
					}
					freeConnection.IsBusy = true;
					connection = freeConnection;
				}
				lock (connection)
				{
					if (connection.Connection.State == ConnectionState.Closed)
					{
						connection.Connection.ConnectionString = ConnectionProvider.MakeConnectionString(connectionProperties);
						ConnectionProvider.OpenConnection(connection.Connection);
					}
				}
				var result = (await action(connection));
				return new ObjectReaderWrapper(result, properties);
			}
			catch (Exception ex)
			{
				if (connection != null)
					lock (connection)
					{
						connection.IsBusy = false;
					}
				if (ex is ProviderException)
					throw;

				throw new ProviderException(ex.Message, ex) { IsFatal = true };
			}
			finally
			{
				if (dispose)
					Dispose();
			}
		}

		protected virtual Task<IObjectReader> TestConnection(InternalConnection connection, CancellationToken cancellationToken)
		{
			try
			{
				if (ConnectionProvider.Ping(connection.Connection) == false)
					throw new ProviderException("Connection validation failed.") { IsFatal = true };

				return Task.FromResult((IObjectReader)new DictionaryObjectReader(new Dictionary<object, object>()));
			}
			catch (Exception ex)
			{
				if (ex is ProviderException)
					throw;

				throw new ProviderException(ex.Message, ex) { IsFatal = true };
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		protected Task<IObjectReader> GetReservedWords(InternalConnection connection, CancellationToken cancellationToken)
		{
			try
			{
				var words = new List<Dictionary<object, object>>();
				var tableSchema = connection.Connection.GetSchema("ReservedWords");
				foreach (DataRow row in tableSchema.Rows)
				{
					if (tableSchema.Columns.Contains("RESERVED_FIELD"))
					{
						words.Add(new Dictionary<object, object>
						{
							{"ReservedWord", (string)row["RESERVED_FIELD"]}
						});
					}
					else
					{
						words.Add(new Dictionary<object, object>
						{
							{"ReservedWord", (string)row["ReservedWord"]}
						});
					}
				}

				var schema = new ObjectReaderSchema();
				schema.Add("ReservedWord", ObjectReaderFieldType.String);

				return Task.FromResult((IObjectReader)new DictionaryObjectReader(words) { Schema = schema });
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		protected Task<IObjectReader> GetDataSourceDescription(InternalConnection connection, CancellationToken cancellationToken)
		{
			try
			{
				var s = JsonConvert.SerializeObject(GetDataSourceDescription(connection.Connection), serializerSettings);
				JsonStreamReader reader = new JsonStreamReader();
				reader.Init(s);
				return Task.FromResult((IObjectReader)reader);
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		protected Task<IObjectReader> GetObjects(InternalConnection connection, CancellationToken cancellationToken)
		{
			try
			{
				var result = JsonConvert.SerializeObject(ConnectionProvider.GetObjects(connection.Connection, new Dictionary<string, string>()), serializerSettings);
				JsonStreamReader reader = new JsonStreamReader();
				reader.Init(result);
				return Task.FromResult((IObjectReader)reader);
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		protected Task<IObjectReader> GetObject(InternalConnection connection, string name, bool includeFields, bool includeParentRelations, bool includeChildRelations, CancellationToken cancellationToken)
		{
			try
			{
				var options = new Dictionary<string, string>
				{
					{"IncludeFields", includeFields.ToString()},
					{"IncludeParentRelations", includeParentRelations.ToString()},
					{"IncludeChildRelations", includeChildRelations.ToString()},
				};
				var result = JsonConvert.SerializeObject(ConnectionProvider.GetObject(connection.Connection, name, options), serializerSettings);
				JsonStreamReader reader = new JsonStreamReader();
				reader.Init(result);
				return Task.FromResult((IObjectReader)reader);
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

#if ADONET_SECOND_COPY // left out: AdoNetProvider.CommandText.cs holds the copy of ExecuteCommandText that is built
		protected virtual async Task<IObjectReader> ExecuteCommandText(InternalConnection connection, string commandText, IObjectReader parameters, CancellationToken cancellationToken, ObjectReaderProperties properties, ProviderActionBehaviour actionBehaviour, bool disposeProvider, bool bulkQuery = false)
		{
			DbDataReaderWrapper result = null;
			try
			{
				var state = actionBehaviour.HasFlag(ProviderActionBehaviour.DescribeOnly) ? "prepared" : bulkQuery ? "bulk_execution" : "executed";
				if (actionBehaviour.HasFlag(ProviderActionBehaviour.DescribeOnly))
				{
					result = await ConnectionProvider.ExecuteCommandText(connection.Connection, commandText, ConnectionProvider.CreateCommandParameters(parameters), state, cancellationToken);
					properties.FieldCount = result.FieldCount;
				}
				else
				{
					result = await ConnectionProvider.ExecuteCommandText(connection.Connection, commandText, ConnectionProvider.CreateCommandParameters(parameters), state, cancellationToken);
				}

				properties.Add("State", state);
				SetObjectReaderProperties(properties, result);
				result.SupportNestedObjects = IsNestedSupported();

				var res = result;
				result = null;

				var reader = new DbDataReaderObjectReader(res, true, true);

				reader.Properties = properties;

				return reader;
			}
			catch (Exception ex)
			{
				throw;
			}
			finally
			{
				if (result != null)
					result.Dispose();
			}
		}
#endif

		protected virtual IEnumerable<QueryParameterDto> DeriveSqlParameters(DbConnection connection, string commandText)
		{
			var parameters = ConnectionProvider.DeriveSqlParameters(connection, commandText);
			foreach (var parameter in parameters)
			{
				parameter.Type = QueryParameterDto.ParameterType.Input;
			}
			return parameters;
		}

		protected virtual void InitObjectReaderSchema(ObjectReaderSchema schema, DataTable schemaTable)
		{
			if (schemaTable == null)
				return;

			foreach (DataRow field in schemaTable.Rows)
			{
				schema.Add(GetObjectReaderField(field, schema.Fields.Count));
			}
		}

		protected virtual void SetObjectReaderProperties(ObjectReaderProperties properties, DbDataReaderWrapper reader)
		{
			properties.SetRowsAffected(reader.RecordsAffected);
		}

		public virtual void SetParameterValue(DbParameter parameter, object value, ObjectReaderFieldType type)
		{
			parameter.Value = value ?? DBNull.Value;
		}

		protected virtual ObjectReaderFieldType GetObjectReaderFieldType(DataRow fieldSchemaRow, ref int length, ref int precision, ref int scale)
		{
			return ConnectionProvider.GetPrividerType(fieldSchemaRow, ref length, ref precision, ref scale).ToObjectReaderFieldType();
		}

		protected virtual ObjectReaderField GetObjectReaderField(DataRow schemaRow, int index)
		{
			DataTable schemaTable = schemaRow.Table;
			ObjectReaderField readerField;

			int length = -1, precision = -1, scale = -1;
			var type = GetObjectReaderFieldType(schemaRow, ref length, ref precision, ref scale);

			readerField = new ObjectReaderField((string)schemaRow[SchemaTableColumn.ColumnName], type, index);
			if (length >= 0)
				readerField.Size = length;
			if (precision >= 0)
				readerField.Precision = precision;
			if (scale >= 0)
				readerField.Scale = scale;
			if (schemaTable.Columns.Contains(SchemaTableColumn.IsLong) && schemaRow[SchemaTableColumn.IsLong] != DBNull.Value)
			{
				readerField.IsLong = Convert.ToBoolean(schemaRow[SchemaTableColumn.IsLong]);
			}

			readerField.SchemaName = schemaRow[SchemaTableColumn.BaseSchemaName] as string;
			readerField.TableName = schemaRow[SchemaTableColumn.BaseTableName] as string;

			if (schemaTable.Columns.Contains(SchemaTableColumn.IsKey) && schemaRow[SchemaTableColumn.IsKey] != DBNull.Value)
			{
				readerField.IsKey = Convert.ToBoolean(schemaRow[SchemaTableColumn.IsKey]);
			}

			if (schemaTable.Columns.Contains(SchemaTableColumn.IsUnique) && schemaRow[SchemaTableColumn.IsUnique] != DBNull.Value)
			{
				readerField.IsUnique = Convert.ToBoolean(schemaRow[SchemaTableColumn.IsUnique]);
			}
			if (schemaTable.Columns.Contains(SchemaTableColumn.IsExpression) && schemaRow[SchemaTableColumn.IsExpression] != DBNull.Value)
			{
				readerField.IsExpression = Convert.ToBoolean(schemaRow[SchemaTableColumn.IsExpression]);
			}

			if (schemaTable.Columns.Contains(SchemaTableColumn.AllowDBNull) && schemaRow[SchemaTableColumn.AllowDBNull] != DBNull.Value)
			{
				readerField.IsNullable = Convert.ToBoolean(schemaRow[SchemaTableColumn.AllowDBNull]);
			}
			if (schemaTable.Columns.Contains(SchemaTableOptionalColumn.IsAutoIncrement) && schemaRow[SchemaTableOptionalColumn.IsAutoIncrement] != DBNull.Value)
			{
				readerField.IsAutoIncrement = Convert.ToBoolean(schemaRow[SchemaTableOptionalColumn.IsAutoIncrement]);
			}
			if (schemaTable.Columns.Contains(SchemaTableOptionalColumn.IsReadOnly) && schemaRow[SchemaTableOptionalColumn.IsReadOnly] != DBNull.Value)
			{
				readerField.IsReadOnly = Convert.ToBoolean(schemaRow[SchemaTableOptionalColumn.IsReadOnly]);
			}
			return readerField;
		}

		protected IObjectReader DeriveCommandParameters(InternalConnection connection, string commandText, CancellationToken cancellationToken)
		{
			try
			{
				var parameters = ConnectionProvider.DeriveSqlParameters(connection.Connection, commandText).ToArray();
				for (int i = 0; i < parameters.Length; i++)
				{
					parameters[i].Name = parameters[i].Name.TrimStart('@').TrimStart(':');
				}
				string s = JsonConvert.SerializeObject(parameters, serializerSettings);
				JsonStreamReader reader = new JsonStreamReader();
				reader.Init(s);
				return reader;
			}
			finally
			{
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		protected virtual async Task<IObjectReader> ExecuteCommandAction(InternalConnection connection, string commandText, IObjectReader parameters, CancellationToken cancellationToken, ObjectReaderProperties properties, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			DbDataReaderWrapper result = null;
            string state = properties.GetValueOrDefault("State", "");
            bool isBatchMode = properties.GetValueOrDefault("BatchMode", false);
            bool isBulkMode = properties.GetValueOrDefault("BulkMode", false);
			try
			{
				if (state != "batch_deleted" && state != "batch_updated" && state != "batch_created")
				{
					var idField = properties.FirstOrDefault(c => c.Key.Any(char.IsUpper) == false);
					properties = new ObjectReaderProperties();
					if ((state == "executed" || state == "prepared") && isBulkMode)
					{
						properties.Add("BatchMode", true);
						properties.Add("BulkMode", true);
						properties.Add("State", "bulk_execution");
					}
					else if (state == "prepared" && isBatchMode)
					{
						properties.Add("State", "executed");
						properties.Add("BatchMode", true);
					}
					else
						properties.Add("State", "executed");
					if (idField.Key != null)
						properties.Add(idField.Key, idField.Value);
				}

				result = (await ConnectionProvider.ExecuteCommandAction(connection.Connection, commandText, ConnectionProvider.CreateCommandParameters(parameters), cancellationToken));
			}
			catch (Exception ex)
			{
				throw;
			}
			if (state != "batch_updated" && state != "batch_created" && state != "batch_deleted")
			{
				var idField = properties.FirstOrDefault(c => c.Key.Any(char.IsUpper) == false);
				properties = new ObjectReaderProperties();
				if ((state == "executed" || state == "prepared") && isBulkMode)
				{
					properties.Add("BatchMode", true);
					properties.Add("BulkMode", true);
					properties.Add("State", "bulk_execution");
				}
				else if (state == "prepared" && isBatchMode)
				{
					properties.Add("State", "executed");
					properties.Add("BatchMode", true);
				}
				else
					properties.Add("State", "executed");
				if (idField.Key != null)
					properties.Add(idField.Key, idField.Value);

				return new ObjectReader(this, connection, result, properties: properties);
			}
			if (IsBatchCommandSupported())
			{
				return new ObjectReader(this, connection, result, properties: properties);
			}
			return new ObjectReader(this, connection, result, properties: properties);
		}

		private bool IsNestedSupported()
		{
			return SupportNestedObjects && !IsCaseSensitive && !IsBatchCommandSupported();
		}

		protected virtual async Task<IObjectReader> ExecuteQuery(InternalConnection connection, QueryModelDto queryModel, IObjectReader parameters, CancellationToken cancellationToken, ObjectReaderProperties properties,  ProviderActionBehaviour actionBehaviour, bool disposeProvider, bool bulkQuery = false)
		{
			DbDataReaderWrapper result = null;
			try
			{
				var state = actionBehaviour.HasFlag(ProviderActionBehaviour.DescribeOnly) ? "prepared" : bulkQuery ? "bulk_execution" : "executed";
				if (actionBehaviour.HasFlag(ProviderActionBehaviour.DescribeOnly))
				{
					result = await ConnectionProvider.ExecuteModelQuery(connection.Connection, ConnectionProvider.CreateCommandParameters(parameters), queryModel, state, cancellationToken);
					properties.FieldCount = result.FieldCount;
				}
				else
				{
					if (SqlGenerator.GetCommandText(queryModel) == "--Reusing last result")
					{
						result = new DbDataReaderWrapper();
					}
					else
						result = await ConnectionProvider.ExecuteModelQuery(connection.Connection, ConnectionProvider.CreateCommandParameters(parameters), queryModel, state, cancellationToken);
				}
				properties.Add("State", state);
				SetObjectReaderProperties(properties, result);
				result.SupportNestedObjects = IsNestedSupported();

				var res = result;
				result = null;

				var reader = new ObjectReader(this, connection, res, true, true);

				reader.Properties = properties;

				return reader;
			}
			catch (Exception ex)
			{
				throw;
			}
			finally
			{
				if (result != null)
					result.Dispose();
			}
		}

		protected async Task<IObjectReader> ExecuteQuery(InternalConnection connection, ModificationModelDto modificationModel, IObjectReader parameters, CancellationToken cancellationToken, ObjectReaderProperties properties, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			DbDataReaderWrapper result = null;
			try
			{
                result = await ConnectionProvider.ExecuteModificationModelQuery(connection.Connection, ConnectionProvider.CreateCommandParameters(parameters), modificationModel, cancellationToken);
                SetObjectReaderProperties(properties, result);
                result.SupportNestedObjects = IsNestedSupported();

                var res = result;
                result = null;

                var reader = new ObjectReader(this, connection, res, true, true);

                reader.Properties = properties;

                return reader;
			}
			catch (Exception ex)
			{
				throw;
			}
			finally
			{
				if (result != null)
					result.Dispose();
			}
		}

		protected ObjectReaderField CreateObjectReaderField(FieldDto mdField, int index, Func<FieldDto, bool> filterNestedColumnFunc = null)
		{
			var field = new ObjectReaderField(mdField.Name, mdField.DataType.ToObjectReaderFieldType(), index);
			if (mdField.Length >= 0)
				field.Size = mdField.Length;
			if (mdField.Precision >= 0)
				field.Precision = mdField.Precision;
			if (mdField.Scale >= 0)
				field.Scale = mdField.Scale;
			field.IsKey = mdField.PrimaryKey;
			field.IsNullable = mdField.Nullable;
			field.IsRequired = mdField.Required;

			if (SupportNestedObjects && mdField.NestedColumns != null && mdField.NestedColumns.Length > 0)
			{
				field.Nested = new ObjectReaderSchema();
				for (int i = 0; i < mdField.NestedColumns.Length; i++)
				{
					if (filterNestedColumnFunc == null || filterNestedColumnFunc(mdField.NestedColumns[i]))
						field.Nested.Add(CreateObjectReaderField(mdField.NestedColumns[i], field.Nested.Fields.Count, filterNestedColumnFunc));
				}
			}
			return field;
		}

		protected async Task<IObjectReader> ExecuteInsert(InternalConnection connection, string table, string[] returning, string jobId, string batchId, IObjectReader parameters, 
														  ProviderActionBehaviour actionBehaviour, ActionResultType actionResultType = ActionResultType.Complete)
		{
			return await ExecuteSingleRowInsertAsync(connection, table, returning, parameters).ConfigureAwait(false);
		}

		protected virtual async Task<IObjectReader> ExecuteSingleRowInsert(InternalConnection connection, string table, string[] returning, IObjectReader parameters)
		{
			var reader = await ConnectionProvider.GetTableSchema(connection.Connection, table, true);

			string[] primaryKeyColumns = reader.GetPrimaryKeyNames();

			var parameterValues = new List<ParameterValue>();

			foreach (var pValue in await GetCurrentRowParameterValues(parameters))
			{
				if (pValue.Value == null || pValue.Value is DBNull)
					continue;

				var columnName = pValue.Column;
				var isReturning = primaryKeyColumns.Contains(columnName) || returning?.Contains(columnName) == true;

				parameterValues.Add(pValue);
			}

			var command = GenerateInsertCommand(connection, table, parameterValues, null);
			if (returning != null && returning.Length > 0)
				return await InsertAndReadReturningValues(connection, command, returning).ConfigureAwait(false);
			int rows = await command.ExecuteNonQueryAsync();

			return new ObjectReaderWrapper(new List<Dictionary<object, object>>() { new Dictionary<object, object>() { { "$$AffectedRows$$", rows } } }, new ObjectReaderProperties());
		}

		protected virtual string GetParameterName(string name)
		{
			return SqlGenerator.ParameterPrefix + name;
		}

		protected virtual DbCommand GenerateInsertCommand(InternalConnection connection, string table, IEnumerable<ParameterValue> parameterValues, string[] returning)
		{
			var command = ConnectionProvider.CreateCommand(connection.Connection, false);

			var parameters = parameterValues as List<ParameterValue> ?? parameterValues.ToList();

			command.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2});",
				SqlGenerator.GetValidTableName(table),
				string.Join(", ", parameters.Select(c => SqlGenerator.Quote(c.Name))),
				string.Join(", ", parameters.Select(c => GetParameterName("Value" + c.Index))));

			if (returning != null && returning.Length > 0)
			{
				throw new NotSupportedException("Returning columns are not supported.");
			}

			foreach (var p in parameters)
			{
				var parameter = command.CreateParameter();
				parameter.ParameterName = GetParameterName("Value" + p.Index);
				parameter.SourceColumn = p.Column;
				SetParameterValue(parameter, p.Value, p.Type);
				command.Parameters.Add(parameter);
			}

			return command;
		}

		protected async Task<IObjectReader> ExecuteUpdate(InternalConnection connection, string table, string[] keys, IObjectReader parameters, 
														  ProviderActionBehaviour actionBehaviour, ActionResultType actionResultType = ActionResultType.Complete)
		{
			return await ExecuteCommandActionAsync(connection, table, parameters, keys).ConfigureAwait(false);
		}

		protected virtual async Task<IObjectReader> ExecuteSingleRowUpdate(InternalConnection connection, string table, string[] keys, IObjectReader parameters)
		{
			var parameterValues = new List<ParameterValue>();

			var reader = await ConnectionProvider.GetTableSchema(connection.Connection, table, true);
			string[] primaryKeyColumns = reader.GetPrimaryKeyNames();

			foreach (var pValue in await GetCurrentRowParameterValues(parameters))
			{
				if (pValue.Value == null || pValue.Value is DBNull)
					continue;

				pValue.Name = primaryKeyColumns.Contains(pValue.Column) ? "_key_" + pValue.Column : pValue.Column;
				pValue.IsKey = keys != null && keys.Contains(pValue.Column);
				parameterValues.Add(pValue);
			}

			var command = GenerateUpdateCommand(connection, table, parameterValues.Where(p => !p.IsKey), parameterValues.Where(p => p.IsKey));
			int rows = await command.ExecuteNonQueryAsync();
			return new ObjectReaderWrapper(new List<Dictionary<object, object>>() { new Dictionary<object, object>() { { "$$AffectedRows$$", rows } } }, new ObjectReaderProperties());
		}
	}
}
