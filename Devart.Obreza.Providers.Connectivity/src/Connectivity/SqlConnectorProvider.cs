/*
 * Implements SQL-based connector actions on top of a connector service. Execute maps each action
 * type to a method that builds SQL text with SqlGenerator, converts the input reader into named
 * parameters and runs the text through the service on a connection from InternalExecute.
 * ObjectReaderWrapper turns each result set into the tokens of an object reader, and expands JSON
 * column values into nested tokens. Insert, update and delete run one row at a time, or a batch
 * either row by row or through the service's bulk API. Disposing a wrapper clears the connection's
 * busy flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json;

namespace Devart.Obreza.Providers.Connectivity
{
#pragma warning disable 0618
	// Every action type registered here has a branch in Execute below. The three triggers are
	// registered without one.
	[ProviderAction(typeof(InsertAction), 0)]
	[ProviderAction(typeof(UpdateAction), 1)]
	[ProviderAction(typeof(DeleteAction), 2)]
	[ProviderAction(typeof(LookupAction), 3)]
	[ProviderAction(typeof(ExecuteCommandAction), 4)]
	[ProviderAction(typeof(ExecuteQueryModelAction), 5)]
	[ProviderAction(typeof(ExecuteModificationModelAction), 6, Internal = true)]
	[ProviderAction(typeof(GetNewAction), 7)]
	[ProviderAction(typeof(GetNewAndChangedAction), 8)]
	[ProviderAction(typeof(GetChangedAction), 9)]
	[ProviderAction(typeof(GetDeletedAction), 10)]
	[ProviderAction(typeof(GenerateCommandTextAction), 12, Internal = true)]
	[ProviderAction(typeof(DeriveCommandParametersAction), 15, Internal = true)]
	[ProviderAction(typeof(GetDataSourceDescriptionAction), 16, Internal = true)]
	[ProviderAction(typeof(GetReservedWordsAction), 17, Internal = true)]
	[ProviderAction(typeof(GetBackupExcludeColumnsAction), 18, Internal = true)]
	[ProviderAction(typeof(GetAccountSpecificColumnsAction), 19, Internal = true)]
	[ProviderAction(typeof(SingleInsertAction), "SingleInsert", 20)]
	[ProviderAction(typeof(SingleUpdateAction), "SingleUpdate", 21)]
	[ProviderAction(typeof(SingleDeleteAction), "SingleDelete", 22)]
	[ProviderAction(typeof(InternalExecuteProcedureAction), 23, Internal = true)]
	[ProviderAction(typeof(GetNewSimpleAction), "GetNewSimple", 10)]
	[ProviderAction(typeof(GetNewAndChangedSimpleAction), "GetNewAndChangedSimple", 11)]
	[ProviderAction(typeof(GetDeletedSimpleAction), "GetDeletedSimple", 12)]
	[ProviderTrigger(typeof(NewRecordTrigger), null, null, 1, false)]
	[ProviderTrigger(typeof(NewUpdatedRecordTrigger), null, null, 2, false)]
	[ProviderTrigger(typeof(DeletedRecordTrigger), null, null, 3, false)]
	public abstract partial class SqlConnectorProvider<TService, TConnectorOptions> : ConnectorProvider<TService, TConnectorOptions>
		where TService : ISqlConnectorService
		where TConnectorOptions : SqlConnectorOptions
	{
		public SqlConnectorProvider(TConnectorOptions connectionOptions)
			: base(connectionOptions)
		{ }

		public SqlConnectorProvider(TConnectorOptions connectionOptions, IDictionary<string, object> options)
			: base(connectionOptions, options)
		{ }

		// Every statement in this class is built through this generator, so an override changes
		// quoting, name validation, parameter prefix and statement syntax everywhere at once.
		protected virtual ISQLGenerator SqlGenerator => CloudSQLGenerator.Instance;

		// Dispatch runs as a chain of type tests in a fixed order, and the first match wins.
		// Query-style branches pass true as InternalExecute's fourth argument, and the insert,
		// update and delete branches pass false. Any failure, from a branch or from the base,
		// leaves as the exception WrapException returns.
		public override async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken = default(CancellationToken), ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			try
			{
				// One properties object serves the whole call. ExecuteCommandText and
				// ExecuteSingleRowLookup fill it with the native command, the timing and the rows
				// affected.
				ObjectReaderProperties properties = new ObjectReaderProperties();

				if (action is GetNewSimpleAction getNewSimpleAction)
				{
					// Builds a query model that selects the listed columns from the action's table
					// with no filter. GetNew returns every row unless the input carries a
					// parameter named like CreatedDateColumn.
					QueryModelDto queryModel = new QueryModelDto { Columns = getNewSimpleAction.Columns.Select(c => new ResultColumnDto { Expression = new ColumnRefDto { Column = c, Source = getNewSimpleAction.Table } }).ToArray() };
					return await InternalExecute(async (connection) => await GetNew(connection, queryModel, false, parameters, properties, disposeProvider, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is GetNewAndChangedSimpleAction getNewAndChangedSimpleAction)
				{
					// Builds the same unfiltered model as the GetNewSimple branch, and filters
					// through GetNewAndChanged's choice of date column.
					QueryModelDto queryModel = new QueryModelDto { Columns = getNewAndChangedSimpleAction.Columns.Select(c => new ResultColumnDto { Expression = new ColumnRefDto { Column = c, Source = getNewAndChangedSimpleAction.Table } }).ToArray() };
					return await InternalExecute(async (connection) => await GetNewAndChanged(connection, queryModel, false, parameters, properties, disposeProvider, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is GetDeletedSimpleAction getDeletedSimpleAction)
				{
					return await InternalExecute(async (connection) => await GetDeleted(connection, getDeletedSimpleAction.Table, false, parameters, properties, disposeProvider, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is ExecuteCommandAction executeCommandAction)
				{
					// The cache bypass flag is on when either the provider's BypassCache or the
					// action's own flag is set.
					return await InternalExecute(async (connection) => await ExecuteCommand(connection, executeCommandAction.CommandText, parameters, properties, cancellationToken, actionBehaviour, BypassCache || executeCommandAction.BypassCache, disposeProvider).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is InternalExecuteProcedureAction executeProcedureAction)
				{
					// The result type is parsed from a string, ignoring case. An unknown name
					// makes Enum.Parse throw ArgumentException, which the catch below wraps.
					ActionResultType resultType = (ActionResultType)Enum.Parse(typeof(ActionResultType), executeProcedureAction.ResultType, true);
					return await InternalExecute(async (connection) => await ExecuteProcedure(connection, executeProcedureAction.Procedure, parameters, properties, cancellationToken, actionBehaviour, resultType, disposeProvider).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is ExecuteQueryModelAction executeQueryModelAction)
				{
					// Caller-supplied input parameters are converted from their first row only.
					// See ConvertParameters.
					return await InternalExecute(async (connection) => await ExecuteQuery(connection, executeQueryModelAction.QueryModel, parameters, properties, cancellationToken, actionBehaviour, BypassCache || executeQueryModelAction.BypassCache, disposeProvider).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is ExecuteModificationModelAction executeModificationModelAction)
				{
					// A modification model runs with only the provider's BypassCache.
					return await InternalExecute(async (connection) => await ExecuteQuery(connection, executeModificationModelAction.ModificationModel, parameters, properties, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is LookupAction lookupAction)
				{
					// Uses the aliased Columns when the action gives them. Otherwise each of
					// ResultColumns is selected under its own name, with a null alias in the pair.
					return await InternalExecute(async (connection) => await ExecuteLookup(connection, lookupAction.Table, (lookupAction.Columns != null) ? lookupAction.Columns.Select(c => new KeyValuePair<string, string>(c.ColumnName, c.Alias)) : lookupAction.ResultColumns.Select(c => new KeyValuePair<string, string>(c, null)), lookupAction.Keys, parameters, lookupAction.CaseInsensitive, properties, cancellationToken, actionBehaviour, BypassCache || lookupAction.BypassCache, disposeProvider).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				}
				if (action is GenerateCommandTextAction generateCommandTextAction)
				{
					// Only produces the text: nothing is executed and no connection is taken. When
					// both models are set, the modification model wins.
					string commandText;
					if (generateCommandTextAction.ModificationModel != null)
						commandText = SqlGenerator.GenerateModificationStatement(generateCommandTextAction.ModificationModel);
					else
						commandText = SqlGenerator.GenerateSelectStatement(generateCommandTextAction.QueryModel);

					// The text is returned as the single member "CommandText" of one object.
					return new DictionaryObjectReader(new Dictionary<object, object> { { "CommandText", (object)commandText } });
				}
				// The plain modification actions use the default result type, so an array input
				// goes to the batch path. The Single* actions below force SingleRow.
				if (action is InsertAction insertAction)
					return await InternalExecute(async (connection) => await ExecuteInsert(connection, insertAction.Table, insertAction.Returning, parameters, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				if (action is SingleInsertAction singleInsertAction)
					return await InternalExecute(async (connection) => await ExecuteInsert(connection, singleInsertAction.Table, singleInsertAction.Returning, parameters, cancellationToken, actionBehaviour, ActionResultType.SingleRow).ConfigureAwait(false), properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				if (action is UpdateAction updateAction)
					return await InternalExecute(async (connection) => await ExecuteUpdate(connection, updateAction.Table, updateAction.Keys, parameters, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				if (action is SingleUpdateAction singleUpdateAction)
					return await InternalExecute(async (connection) => await ExecuteUpdate(connection, singleUpdateAction.Table, singleUpdateAction.Keys, parameters, cancellationToken, actionBehaviour, ActionResultType.SingleRow).ConfigureAwait(false), properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				if (action is DeleteAction deleteAction)
					return await InternalExecute(async (connection) => await ExecuteDelete(connection, deleteAction.Table, parameters, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				if (action is SingleDeleteAction singleDeleteAction)
					return await InternalExecute(async (connection) => await ExecuteDelete(connection, singleDeleteAction.Table, parameters, cancellationToken, actionBehaviour, ActionResultType.SingleRow).ConfigureAwait(false), properties, disposeProvider, false, cancellationToken).ConfigureAwait(false);
				// This action and the four metadata actions below run outside InternalExecute.
				if (action is DeriveCommandParametersAction deriveCommandParametersAction)
					return DeriveCommandParameters(deriveCommandParametersAction.CommandText, cancellationToken);
				if (action is GetReservedWordsAction)
					return await GetReservedWords(cancellationToken).ConfigureAwait(false);
				if (action is GetBackupExcludeColumnsAction)
					return await GetBackupExcludeColumns(cancellationToken).ConfigureAwait(false);
				if (action is GetAccountSpecificColumnsAction)
					return await GetAccountSpecificColumns(cancellationToken).ConfigureAwait(false);
				if (action is GetDataSourceDescriptionAction)
					return await GetDataSourceDescription(cancellationToken).ConfigureAwait(false);
				// Unlike the Simple variants, these take the action's own query model and its
				// ExcludeUserChanges flag.
				if (action is GetNewAction getNewAction)
					return await InternalExecute(async (connection) => await GetNew(connection, getNewAction.QueryModel, getNewAction.ExcludeUserChanges, parameters, properties, disposeProvider, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				if (action is GetNewAndChangedAction getNewAndChangedAction)
					return await InternalExecute(async (connection) => await GetNewAndChanged(connection, getNewAndChangedAction.QueryModel, getNewAndChangedAction.ExcludeUserChanges, parameters, properties, disposeProvider, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				if (action is GetChangedAction getChangedAction)
					return await InternalExecute(async (connection) => await GetChanged(connection, getChangedAction.QueryModel, getChangedAction.ExcludeUserChanges, parameters, properties, disposeProvider, cancellationToken).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
				if (action is GetDeletedAction getDeletedAction)
					return await InternalExecute(async (connection) => await GetDeleted(connection, getDeletedAction.Table, getDeletedAction.ExcludeUserChanges, parameters, properties, disposeProvider, cancellationToken, actionBehaviour).ConfigureAwait(false), properties, disposeProvider, true, cancellationToken).ConfigureAwait(false);

				// Anything not matched above is handled by ConnectorProvider.
				return await base.Execute(action, parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				throw WrapException(e);
			}
		}

		// A null model throws ProviderException before any input is read. The select text is
		// generated from the model unchanged.
		protected async Task<IObjectReader> ExecuteQuery(InternalConnection connection, QueryModelDto queryModel, IObjectReader parameters, ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool bypassCache, bool disposeProvider)
		{
			if (queryModel == null)
				throw new ProviderException("Query Model has not been initialized.");

			IParameters operationParameters = await ConvertParameters(parameters).ConfigureAwait(false);
			string commandText = SqlGenerator.GenerateSelectStatement(queryModel);

			return await ExecuteCommandText(connection, commandText, operationParameters, properties, cancellationToken, actionBehaviour, bypassCache, disposeProvider).ConfigureAwait(false);
		}

		// Same flow as the query overload, but it generates a modification statement and always
		// uses the provider's BypassCache.
		protected async Task<IObjectReader> ExecuteQuery(InternalConnection connection, ModificationModelDto modificationModel, IObjectReader parameters, ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			if (modificationModel == null)
				throw new ProviderException("Query Model has not been initialized.");

			IParameters operationParameters = await ConvertParameters(parameters).ConfigureAwait(false);
			string commandText = SqlGenerator.GenerateModificationStatement(modificationModel);

			return await ExecuteCommandText(connection, commandText, operationParameters, properties, cancellationToken, actionBehaviour, BypassCache, disposeProvider).ConfigureAwait(false);
		}

		// Runs caller-supplied SQL text as given. Only the input's first row becomes parameters.
		protected async Task<IObjectReader> ExecuteCommand(InternalConnection connection, string commandText, IObjectReader parameters, ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool bypassCache, bool disposeProvider)
		{
			IParameters operationParameters = await ConvertParameters(parameters).ConfigureAwait(false);
			return await ExecuteCommandText(connection, commandText, operationParameters, properties, cancellationToken, actionBehaviour, bypassCache, disposeProvider).ConfigureAwait(false);
		}

		// Every text command in this class runs through this method, in one of three modes.
		// SchemaOnly returns an empty reader whose schema lists the parameters derived from the
		// text. FetchSchema with no parameters binds every derived parameter as null and runs in
		// the service's schema-only mode. Any other behaviour runs the text with the given
		// parameters.
		protected async Task<IObjectReader> ExecuteCommandText(InternalConnection connection, string commandText, IParameters parameters, ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool bypassCache, bool disposeProvider)
		{
			if (string.IsNullOrEmpty(commandText))
				throw new ProviderException("CommandText has not been initialized.");

			// The text is recorded before any mode check, so the SchemaOnly path reports it too.
			properties.SetNativeCommand(commandText);

			if (actionBehaviour == ProviderActionBehaviour.SchemaOnly)
			{
				IObjectReader result = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };

				// Each derived parameter becomes a schema field of type None, named without its
				// leading colons. For example, ":id" becomes the field "id". A name that starts
				// with '@' throws, because this path accepts only ':' prefixes.
				foreach (KeyValuePair<string, DbType> parameter in connection.ConnectorService.DeriveParameters(commandText))
				{
					if (!parameter.Key.StartsWith("@"))
						result.Schema.Add(parameter.Key.TrimStart(':'), ObjectReaderFieldType.None);
					else
						throw new ProviderException($"Parameter prefix '@' is invalid in '{parameter.Key}'. Please use ':' symbol as a parameter prefix.");
				}
				return result;
			}

			// When parameters were supplied, this block is skipped even under FetchSchema, and the
			// given values are used.
			if (parameters == null && actionBehaviour == ProviderActionBehaviour.FetchSchema)
			{
				Devart.Connectivity.Sql.Parameters unknownParameters = new Devart.Connectivity.Sql.Parameters();
				foreach (KeyValuePair<string, DbType> parameter in connection.ConnectorService.DeriveParameters(commandText))
					unknownParameters.Add(parameter.Key, parameter.Value, null);
				parameters = unknownParameters;
			}

			// Only the operation is disposed here. The result set it produced lives on inside the
			// returned wrapper.
			using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, parameters, bypassCache))
			{
				ObjectReaderWrapper reader = null;
				// The timing covers only the execute call and the wrapper's construction,
				// including its schema. Reading rows happens later, through the returned reader.
				await properties.MeasureExecution(async () =>
				   {
					   // FetchSchema maps to the service's schema-only behaviour. Every other
					   // behaviour, including SchemaOnly, which returned above, runs normally.
					   IResultSet setDataReader = await operation.ExecuteAsync(parameters, actionBehaviour == ProviderActionBehaviour.FetchSchema ? SqlOperationBehavior.SchemaOnly : SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false);
					   // The wrapper receives disposeProvider. When it is true, disposing the
					   // returned reader also disposes this provider.
					   reader = new ObjectReaderWrapper(this, connection, setDataReader, connectionOptions.UtcDates, SupportNestedObjects, disposeProvider);
				   }).ConfigureAwait(false);

				// reader is assigned inside the timed delegate. If execution throws, control
				// leaves before this line.
				properties.SetRowsAffected(reader.RecordsAffected);

				if (reader.InnerReader is ResultSetWrapper && ((ResultSetWrapper)reader.InnerReader).PreviewMode)
					properties.SetPreviewMode(true);

				// Copies every property gathered so far onto the reader, so that they travel with
				// the result.
				foreach (KeyValuePair<string, object> p in properties)
					reader.Properties.Add(p.Key, p.Value);

				return reader;
			}
		}

		// Turns the input into named service parameters. Null input gives null. Input with no rows
		// gives an empty, non-null collection, which callers such as the lookup treat as no
		// filter.
		protected async Task<IParameters> ConvertParameters(IObjectReader parameters)
		{
			if (parameters == null)
				return null;

			IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();

			ArrayReader arrayReader = new ArrayReader(parameters);
			// Only the first item ArrayReader yields is converted; any later rows stay unread.
			if (await arrayReader.MoveNext().ConfigureAwait(false))
			{
				IObjectReader currentReader = arrayReader.Current;
				while (await (currentReader.ReadAsync()).ConfigureAwait(false))
				{
					// A nested object or array (depth above 1) becomes a single string parameter
					// holding its JSON, named after its member.
					if ((currentReader.Token == ObjectReaderToken.ObjectStart || currentReader.Token == ObjectReaderToken.ArrayStart) && currentReader.Depth > 1)
					{
						// Object or Array as a member value
						operationParameters.Add(currentReader.GetName(), DbType.String, currentReader.ToJsonString());
					}
					else
					{
						switch (currentReader.Token)
						{
							// A scalar member takes its DbType from the reader's field type
							// through Utils. A JSON null keeps that type but binds a null value.
							// Row start and end tokens add nothing.
							case ObjectReaderToken.MemberValue:
							case ObjectReaderToken.MemberNull:
								if (currentReader.Token != ObjectReaderToken.MemberNull)
									operationParameters.Add(currentReader.GetName(), Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(currentReader.Type, false)), currentReader.GetValue());
								else
									operationParameters.Add(currentReader.GetName(), Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(currentReader.Type, false)), null);
								break;
						}
					}
				}
			}

			return operationParameters;
		}

		// Creates a fresh service from the connection options instead of using a pooled
		// connection. It asks that service for the parameters of the text and returns them as a
		// JSON array of QueryParameterDto.
		protected IObjectReader DeriveCommandParameters(string commandText, CancellationToken cancellationToken)
		{
			TService service = CreateProviderService(connectionOptions);

			IList<QueryParameterDto> parameterList = new List<QueryParameterDto>();

			foreach (KeyValuePair<string, DbType> dsParameter in service.DeriveParameters(commandText))
			{
				// Leading '@' characters are trimmed first, then leading ':' characters. "@id" and
				// ":id" both become "id", while ":@id" becomes "@id".
				QueryParameterDto queryParameter = new QueryParameterDto
				{
					Name = dsParameter.Key.TrimStart('@').TrimStart(':'),
					Type = (int)ProviderDataTypeUtils.DbTypeToProviderDataType(dsParameter.Value)
				};
				parameterList.Add(queryParameter);
			}

			// The list goes out as a JsonStreamReader, so the caller reads it like any other
			// object reader.
			string parametersJson = JsonConvert.SerializeObject(parameterList, serializerSettings);
			JsonStreamReader objectReader = new JsonStreamReader();
			objectReader.Init(parametersJson);
			return objectReader;
		}

		// Returns one row per entry of SqlUtils.Keywords, each with the single string field Word.
		// Nothing is queried.
		protected Task<IObjectReader> GetReservedWords(CancellationToken cancellationToken)
		{
			List<Dictionary<object, object>> values = new List<Dictionary<object, object>>();
			foreach (var value in SqlUtils.Keywords)
				values.Add(new Dictionary<object, object> { { "Word", value } });

			ObjectReaderSchema schema = new ObjectReaderSchema();
			schema.Add("Word", ObjectReaderFieldType.String);

			IObjectReader result = new DictionaryObjectReader(values) { Schema = schema };
			return Task.FromResult(result);
		}

		// Has the same shape as GetReservedWords, with a Name field, and is filled from the
		// virtual overload below. With the base overload the reader has a schema but no rows.
		protected Task<IObjectReader> GetBackupExcludeColumns(CancellationToken cancellationToken)
		{
			List<Dictionary<object, object>> values = new List<Dictionary<object, object>>();
			foreach (var value in GetBackupExcludeColumns())
				values.Add(new Dictionary<object, object> { { "Name", value } });

			ObjectReaderSchema schema = new ObjectReaderSchema();
			schema.Add("Name", ObjectReaderFieldType.String);

			IObjectReader result = new DictionaryObjectReader(values) { Schema = schema };
			return Task.FromResult(result);
		}

		// Has the same shape as GetBackupExcludeColumns, filled from the virtual
		// GetAccountSpecificColumns.
		protected Task<IObjectReader> GetAccountSpecificColumns(CancellationToken cancellationToken)
		{
			List<Dictionary<object, object>> values = new List<Dictionary<object, object>>();
			foreach (var value in GetAccountSpecificColumns())
				values.Add(new Dictionary<object, object> { { "Name", value } });

			ObjectReaderSchema schema = new ObjectReaderSchema();
			schema.Add("Name", ObjectReaderFieldType.String);

			IObjectReader result = new DictionaryObjectReader(values) { Schema = schema };
			return Task.FromResult(result);
		}

		// The base returns no names; subclasses supply their own.
		protected virtual string[] GetBackupExcludeColumns()
		{
			return new string[] { };
		}

		protected virtual string[] GetAccountSpecificColumns()
		{
			return new string[] { };
		}

		// The base quotes the table name, doubling any embedded double quotes, and runs SELECT *
		// with no parameters under FetchSchema. ExecuteCommandText therefore uses the service's
		// schema-only behaviour. A null table gives SELECT * FROM "". Subclasses override this
		// method to return their own rows.
		protected virtual async Task<IObjectReader> GetDeleted(InternalConnection connection, string table, bool excludeUserChanges, IObjectReader parameters, ObjectReaderProperties properties, bool disposeProvider, CancellationToken cancellationToken, ProviderActionBehaviour actionBehavior)
		{
			return await ExecuteCommandText(connection, "SELECT * FROM \"" + table?.Replace("\"", "\"\"") + "\"", null, properties, cancellationToken, ProviderActionBehaviour.FetchSchema, BypassCache, disposeProvider).ConfigureAwait(false);
		}

		// Extends the base DTO. For queryable objects, the object and each of its columns get a
		// quotedName property when quoting changes the name. Every object is tagged isCloud. It
		// also gets createdDateColumn and modifiedDateColumn when the subclass names those
		// columns; modifiedDateColumn takes the value of UpdatedDateColumn.
		protected override ObjectDto CreateObject(IMetadataObject mdObject, bool includeFields, bool includeParentRelations, bool includeChildRelations)
		{
			ObjectDto obj = base.CreateObject(mdObject, includeFields, includeParentRelations, includeChildRelations);

			if (mdObject.Queryable)
			{
				IncludeQuotedName(obj);
				if (obj.Columns != null)
				{
					foreach (FieldDto field in obj.Columns)
					{
						IncludeQuotedName(field);
					}
				}
			}

			// Properties is expected to exist here for non-queryable objects too; only
			// IncludeQuotedName creates it when it is missing.
			obj.Properties.Add("isCloud", true);

			if (!string.IsNullOrEmpty(CreatedDateColumn))
				obj.Properties.Add("createdDateColumn", CreatedDateColumn);

			if (!string.IsNullOrEmpty(UpdatedDateColumn))
				obj.Properties.Add("modifiedDateColumn", UpdatedDateColumn);

			return obj;
		}

		// Adds quotedName only when SqlGenerator.Quote returns a string different from the name.
		// Properties is created first if the DTO has none.
		private void IncludeQuotedName(ObjectBaseDto obj)
		{
			string quotedName = SqlGenerator.Quote(obj.Name);
			if (obj.Name != quotedName)
			{
				if (obj.Properties == null)
					obj.Properties = new PropertiesDto();
				obj.Properties.Add("quotedName", quotedName);
			}
		}

		// Any input whose root is an array counts as a batch, even an array with one element. Null
		// is never a batch.
		protected bool IsBatch(IObjectReader parameters)
		{
			if (parameters == null)
				return false;

			return parameters.RootType == ObjectReaderType.Array;
		}

		protected virtual object GetUserId()
		{
			return null;
		}

		protected virtual string ModifiedUserColumn
		{
			get { return null; }
		}

		// Subclasses name the date columns that the change actions filter on. CreateObject
		// publishes the names, and GetNewAndChanged falls back to CreatedDateColumn when
		// UpdatedDateColumn is null.
		protected abstract string CreatedDateColumn { get; }

		protected abstract string UpdatedDateColumn { get; }

		// Member name under which batch results carry a row's error message. Rows that succeed
		// simply lack it. The row-by-row batch paths always add it to the result schema.
		protected const string BatchRowReportErrorField = "$$error$$";

		// Combined with OR with the per-action flags, and used on its own for procedures, change
		// reads, deletes-by-table and modification models. The generated insert, update and delete
		// statements always pass false instead.
		public bool BypassCache { get; set; }

		// Read when wrappers and metadata fields are built. When it is true, columns whose
		// metadata names an object get a nested schema and are read as nested JSON tokens.
		public bool SupportNestedObjects;

		// Serializes the virtual description below to JSON and hands it back through a
		// JsonStreamReader.
		protected Task<IObjectReader> GetDataSourceDescription(CancellationToken cancellationToken)
		{
			string objectJson = JsonConvert.SerializeObject(GetDataSourceDescription(), serializerSettings);
			JsonStreamReader objectReader = new JsonStreamReader();
			objectReader.Init(objectJson);
			return Task.FromResult((IObjectReader)objectReader);
		}

		// The base description: no catalog or schema, names of up to 64 characters, a double quote
		// as the quote character and ':' as the parameter prefix. Subclasses override it to
		// describe their source.
		protected virtual SqlProviderDataSourceDescriptionDto GetDataSourceDescription()
		{
			return new SqlProviderDataSourceDescriptionDto
			{
				CurrentCatalog = null,
				SchemaUsage = false,
				CurrentSchema = null,
				SchemaTerm = null,
				SpecialCharacters = " !#%&''()*+,-.:;<=>?@[\\]^`{|}~",
				IdentifierCase = "Mixed",
				MaxSchemaNameLength = 64,
				MaxTableNameLength = 64,
				MaxColumnNameLength = 64,
				MaxProcedureNameLength = 64,
				MaxVarcharSize = 255,
				MaxWVarcharSize = 255,
				MaxVarbinarySize = 255,
				MaxLongVarcharSize = 131072,
				MaxWLongVarcharSize = 131072,
				MaxLongVarbinarySize = 131072,
				MaxColumnsInTable = 1000,
				JoinCapabilities = 37,
				NullCollation = "Start",
				IdentifierQuoteChar = @"""",
				ParameterPrefix = ":"
			};
		}

		// Builds the common field, then adds the key and required flags. When nested objects are
		// on and the column names an object, its nested schema is filled from the complex type of
		// that name, or from the metadata object of that name when no such complex type exists.
		// Hidden fields, and any the filter rejects, are skipped. Nested fields get indexes 0, 1,
		// 2 and so on in the order added. The recursion passes no filter, so deeper levels are not
		// filtered.
		private ObjectReaderField CreateObjectReaderField(IMetadataObjectField mdField, int index, Func<IMetadataObjectField, bool> filterNestedColumnFunc = null)
		{
			ObjectReaderField field = CreateObjectReaderField((IMetadataColumn)mdField, index);
			field.IsKey = mdField.Primary;
			field.IsRequired = mdField.Required;

			if (SupportNestedObjects && !string.IsNullOrEmpty(((IMetadataColumn)mdField).ObjectName))
			{
				field.Nested = new ObjectReaderSchema();
				IMetadataObject nestedObject;
				if (mdField.Parent.Metadata.ComplexTypeExists(((IMetadataColumn)mdField).ObjectName))
					nestedObject = mdField.Parent.Metadata.GetComplexType(((IMetadataColumn)mdField).ObjectName);
				else
					nestedObject = mdField.Parent.Metadata.GetObject(((IMetadataColumn)mdField).ObjectName);

				foreach (IMetadataObjectField nestedField in nestedObject.Fields.Where(c => !c.Hidden))
				{
					if (filterNestedColumnFunc == null || filterNestedColumnFunc(nestedField))
						field.Nested.Add(CreateObjectReaderField(nestedField, field.Nested.Fields.Count, null));
				}
			}

			return field;
		}

		// Fills nested fields the same way as the object-field overload, but sets no key or
		// required flags and applies no filter.
		private ObjectReaderField CreateObjectReaderField(IMetadataProcedureResultField resultField, int index)
		{
			ObjectReaderField field = CreateObjectReaderField((IMetadataColumn)resultField, index);

			if (SupportNestedObjects && !string.IsNullOrEmpty(((IMetadataColumn)resultField).ObjectName))
			{
				field.Nested = new ObjectReaderSchema();
				IMetadataObject nestedObject;
				if (resultField.Parent.Metadata.ComplexTypeExists(((IMetadataColumn)resultField).ObjectName))
					nestedObject = resultField.Parent.Metadata.GetComplexType(((IMetadataColumn)resultField).ObjectName);
				else
					nestedObject = resultField.Parent.Metadata.GetObject(((IMetadataColumn)resultField).ObjectName);

				foreach (IMetadataObjectField nestedField in nestedObject.Fields.Where(c => !c.Hidden))
					field.Nested.Add(CreateObjectReaderField(nestedField, field.Nested.Fields.Count, null));
			}

			return field;
		}

		// Required is the inverse of the parameter's Optional flag. Nested fields are filled as in
		// the other overloads.
		private ObjectReaderField CreateObjectReaderField(IMetadataProcedureParameter mdParameter, int index)
		{
			ObjectReaderField field = CreateObjectReaderField((IMetadataColumn)mdParameter, index);
			field.IsRequired = !mdParameter.Optional;

			if (SupportNestedObjects && !string.IsNullOrEmpty(((IMetadataColumn)mdParameter).ObjectName))
			{
				field.Nested = new ObjectReaderSchema();
				IMetadataObject nestedObject;
				if (mdParameter.Parent.Metadata.ComplexTypeExists(((IMetadataColumn)mdParameter).ObjectName))
					nestedObject = mdParameter.Parent.Metadata.GetComplexType(((IMetadataColumn)mdParameter).ObjectName);
				else
					nestedObject = mdParameter.Parent.Metadata.GetObject(((IMetadataColumn)mdParameter).ObjectName);

				foreach (IMetadataObjectField nestedField in nestedObject.Fields.Where(c => !c.Hidden))
					field.Nested.Add(CreateObjectReaderField(nestedField, field.Nested.Fields.Count, null));
			}

			return field;
		}

		// The field type comes from DbType and length. A string with no positive length, or longer
		// than 4000, becomes UnlimitedString. A binary with no positive length, or longer than
		// 8000, becomes UnlimitedBinary. Unlimited types get no size, precision or scale.
		// Otherwise length, precision and scale are each copied only when non-negative. For
		// example, a string of length 50 stays String with Size 50, while length 0 or 5000 becomes
		// UnlimitedString.
		private ObjectReaderField CreateObjectReaderField(IMetadataColumn mdArg, int index)
		{
			ObjectReaderField field = new ObjectReaderField(mdArg.Name, Utils.DbTypeToObjectReaderFieldType(mdArg.DbType, mdArg.Length), index);
			field.IsNullable = mdArg.Nullable;

			if (field.Type == ObjectReaderFieldType.String && (mdArg.Length <= 0 || mdArg.Length > 4000))
				field.Type = ObjectReaderFieldType.UnlimitedString;
			else if (field.Type == ObjectReaderFieldType.Binary && (mdArg.Length <= 0 || mdArg.Length > 8000))
				field.Type = ObjectReaderFieldType.UnlimitedBinary;
			else
			{
				if (mdArg.Length >= 0)
					field.Size = mdArg.Length;
				if (mdArg.Precision >= 0)
					field.Precision = mdArg.Precision;
				if (mdArg.Scale >= 0)
					field.Scale = mdArg.Scale;
			}

			return field;
		}

		// Presents a result set as a forward-only token stream. The order is None, then
		// ArrayStart, then for each row ObjectStart, one token per column and ObjectEnd, then
		// EndOfData. A non-null value in an Object or Array column is JSON text, replayed token by
		// token through a nested JSON reader. While that reader exists, the value getters read
		// from it instead of from the current column.
		protected class ObjectReaderWrapper : IObjectReader, IDisposable
		{
			public ObjectReaderWrapper(IProvider provider, InternalConnection connection, IResultSet dataReader, bool utcDates, bool supportNestedObjects, bool disposeProvider)
			{
				// Checked only in debug builds. Dispose may dispose the provider.
				Debug.Assert(provider != null);

				this.provider = provider;
				this.connection = connection;
				this.dataReader = dataReader;
				this.utcDates = utcDates;
				this.supportNestedObjects = supportNestedObjects;
				this.disposeProvider = disposeProvider;
#pragma warning disable CS0618
				Type = ObjectReaderFieldType.Array;
				schema = new ObjectReaderSchema();
				Properties = new ObjectReaderProperties();
				// The schema is built eagerly from the result set's field info, so Schema is
				// complete before the first Read.
				InitSchema(schema, dataReader.FieldsInfo);
#pragma warning restore
			}

			/// <summary>
			/// Maps each field to a schema field named by its alias, or by its name when there is
			/// no alias. When nested objects are on, a field with nested info becomes Array or
			/// Object, and its children are mapped recursively into the new field's Nested schema.
			/// Otherwise the type follows the DbType. The same 4000-character and 8000-byte limits
			/// as CreateObjectReaderField turn strings and binaries into unlimited types.
			/// </summary>
			private void InitSchema(ObjectReaderSchema schema, FieldInfoCollection fields)
			{
				for (int i = 0; i < fields.Count; i++)
				{
					FieldInfo field = fields[i];
					ObjectReaderFieldType type;
					if (supportNestedObjects && field.Nested?.Count > 0)
					{
#pragma warning disable CS0618
						if (field.IsArray)
							type = ObjectReaderFieldType.Array;
						else
							type = ObjectReaderFieldType.Object;
#pragma warning restore
					}
					else
					{
						type = Utils.DbTypeToObjectReaderFieldType(field.DbType);
					}
#pragma warning disable CS0618
					if (type == ObjectReaderFieldType.String)
					{
						if (field.Size <= 0 || field.Size > 4000)
							type = ObjectReaderFieldType.UnlimitedString;
					}
					else if (type == ObjectReaderFieldType.Binary)
					{
						if (field.Size <= 0 || field.Size > 8000)
							type = ObjectReaderFieldType.UnlimitedBinary;
					}
#pragma warning restore
					ObjectReaderField newField = schema.Add(field.Alias ?? field.Name, type);

					if (supportNestedObjects)
					{
						if (field.Nested?.Count > 0)
							InitSchema(newField.Nested, field.Nested);
					}
				}
			}

			public ObjectReaderSchema Schema
			{
				get { return schema; }
			}

			public ObjectReaderProperties Properties { get; private set; }

			public ObjectReaderToken Token { get; private set; }

			public ObjectReaderFieldType Type { get; private set; }

			internal IResultSet InnerReader
			{
				get { return dataReader; }
			}

			/// <summary>
			/// Outside a JSON value, depth is 0 before the rows, at ArrayStart and at EndOfData,
			/// and 1 for a row's ObjectStart, its members and its ObjectEnd. Inside a JSON value it
			/// is one more than the JSON reader's depth.
			/// </summary>
			public int Depth
			{
				get
				{
					if (jsonFieldReader != null)
						return jsonFieldReader.Depth + 1;
					else
						return (Token == ObjectReaderToken.None || Token == ObjectReaderToken.ArrayStart || Token == ObjectReaderToken.EndOfData) ? 0 : 1;
				}
			}

			public ObjectReaderType RootType
			{
				get { return ObjectReaderType.Array; }
			}

			/// <summary>
			/// Returns 0 once Read has reached the end, because the result set is released then.
			/// The code here reads it right after execution.
			/// </summary>
			public int RecordsAffected
			{
				get { return dataReader?.RecordsAffected ?? 0; }
			}

			/// <summary>
			/// At a JSON column's first token, insideJsonFieldReader is still false, so the name is
			/// the column's. From the next token on, names come from the JSON reader.
			/// </summary>
			public string GetName()
			{
				return jsonFieldReader != null && insideJsonFieldReader ? jsonFieldReader.GetName() : dataReader.GetName(column);
			}

			public ObjectReaderField GetField()
			{
				// Follows the same switch as GetName, so a JSON column's first token reports the
				// column's schema field.
				return jsonFieldReader != null && insideJsonFieldReader ? jsonFieldReader.GetField() : Schema.Fields[column];
			}

			/// <summary>
			/// Non-JSON values are converted with ToString, so a numeric column reads as its text.
			/// Read also relies on this to fetch a JSON column's raw text while no JSON reader is
			/// set.
			/// </summary>
			public string GetString()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetString() : dataReader.GetValue(column).ToString();
			}

			public short GetInt16()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetInt16() : dataReader.GetInt16(column);
			}

			public int GetInt32()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetInt32() : dataReader.GetInt32(column);
			}

			public long GetInt64()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetInt64() : dataReader.GetInt64(column);
			}

			public bool GetBoolean()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetBoolean() : dataReader.GetBoolean(column);
			}

			/// <summary>
			/// A DateTimeOffset value is converted to its UTC DateTime. A TimeSpan value is added
			/// to default(DateTime). Unless utcDates is set, every value outside Date and Time
			/// fields goes through ToLocalTime, which treats an Unspecified kind as UTC.
			/// </summary>
			public DateTime GetDateTime()
			{
				DateTime value;
				if (jsonFieldReader != null)
					value = jsonFieldReader.GetDateTime();
				else if (dataReader.GetFieldType(column) == typeof(DateTimeOffset))
					value = ((DateTimeOffset)dataReader.GetValue(column)).UtcDateTime;
				else if (dataReader.GetFieldType(column) == typeof(TimeSpan))
					value = new DateTime() + (TimeSpan)dataReader.GetValue(column);
				else
					value = dataReader.GetDateTime(column);

				ObjectReaderField field = GetField();
				if (!utcDates && field.Type != ObjectReaderFieldType.Date && field.Type != ObjectReaderFieldType.Time)
					return value.ToLocalTime();
				return value;
			}

			public byte GetByte()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetByte() : dataReader.GetByte(column);
			}

			public byte[] GetBytes()
			{
				// Casts the column value directly, so the column must hold a byte array.
				return jsonFieldReader != null ? jsonFieldReader.GetBytes() : (byte[])dataReader.GetValue(column);
			}

			public decimal GetDecimal()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetDecimal() : dataReader.GetDecimal(column);
			}

			public double GetDouble()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetDouble() : dataReader.GetDouble(column);
			}

			public float GetFloat()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetFloat() : dataReader.GetFloat(column);
			}

			public Guid GetGuid()
			{
				return jsonFieldReader != null ? jsonFieldReader.GetGuid() : dataReader.GetGuid(column);
			}

			public DateTimeOffset GetDateTimeOffset()
			{
				// Casts the column value directly, so the column must hold a DateTimeOffset.
				return jsonFieldReader != null ? jsonFieldReader.GetDateTimeOffset() : (DateTimeOffset)dataReader.GetValue(column);
			}

			/// <summary>
			/// Accepts either a TimeSpan or a DateTime value; for a DateTime, only the time of day
			/// is kept.
			/// </summary>
			public TimeSpan GetTimeSpan()
			{
				if (jsonFieldReader != null)
					return jsonFieldReader.GetTimeSpan();
				else
				{
					object value = dataReader.GetValue(column);
					if (value is DateTime)
						return ((DateTime)value).TimeOfDay;
					else return (TimeSpan)value;
				}
			}

			#region IDisposable implementation

			/// <summary>
			/// The nested finally blocks make each step run even if an earlier one throws. The
			/// order is the JSON reader, then the result set, then the connection's busy flag,
			/// cleared under a lock on the connection. Last, when disposeProvider was set, the
			/// provider is disposed and set to null, so a repeated Dispose does not dispose it
			/// again.
			/// </summary>
			public void Dispose()
			{
				try
				{
					if (jsonFieldReader != null)
						jsonFieldReader.Dispose();
				}
				finally
				{
					try
					{
						if (dataReader != null)
							dataReader.Dispose();
					}
					finally
					{
						lock (connection)
							connection.IsBusy = false;
						if (disposeProvider)
						{
							((IDisposable)provider)?.Dispose();
							provider = null;
						}
					}
				}
			}

			#endregion

			/// <summary>
			/// Wraps the synchronous read in a completed task.
			/// </summary>
			public Task<int> GetBlobAsync(byte[] buffer, int offset, int length)
			{
				return Task.FromResult(GetBlob(buffer, offset, length));
			}

			/// <summary>
			/// Reads the current column in chunks. dataOffset is the next byte position: each Read
			/// resets it to 0, and it becomes -1 once a chunk comes back shorter than requested.
			/// After that, calls return 0. For example, a 10-byte value read with length 4 gives 4,
			/// 4, 2, then 0. Only result-set columns are read here, never a JSON value.
			/// </summary>
			public int GetBlob(byte[] buffer, int offset, int length)
			{
				if (dataOffset == -1)
					return 0;
				int readBytes = (int)dataReader.GetBytes(column, dataOffset, buffer, offset, length);
				dataOffset += readBytes;
				if (readBytes < length)
					dataOffset = -1;
				return readBytes;
			}

			public Task<string> GetTextAsync(int length)
			{
				return Task.FromResult(GetText(length));
			}

			/// <summary>
			/// Chunked like GetBlob, but in characters. For example, the text "abcdef" read with
			/// length 4 gives "abcd", then "ef" (setting the offset to -1), then null. A text whose
			/// length is an exact multiple ends with a null call.
			/// </summary>
			public string GetText(int length)
			{
				if (dataOffset == -1)
					return null;
				if (jsonFieldReader != null)
				{
					string jsonString = jsonFieldReader.GetString();
					// For a JSON value, the whole string is fetched again on each call and the
					// next slice is cut from it.
					int readChars = jsonString.Length - (int)dataOffset;
					int readCount = readChars > length ? length : readChars;
					if (readCount > 0)
					{
						jsonString = jsonString.Substring((int)dataOffset, readCount);
						dataOffset += readCount;
					}
					else
						jsonString = null;
					if (readCount < length)
						dataOffset = -1;
					return jsonString;
				}

				if (dataOffset == -1)
					return null;
				else
				{
					// A new buffer of the requested length is filled by GetChars, and only the
					// characters read are returned.
					char[] buffer = new char[length];
					int readChars = (int)dataReader.GetChars(column, dataOffset, buffer, 0, length);
					dataOffset += readChars;
					if (readChars < length)
						dataOffset = -1;
					return new string(buffer, 0, readChars);
				}
			}

			/// <summary>
			/// A state machine driven by Token. From None it moves to ArrayStart without touching
			/// the result set. From ArrayStart or ObjectEnd it moves to the next row's ObjectStart;
			/// at the end it disposes the result set and yields EndOfData, still returning true.
			/// The call after EndOfData returns false with Token None. Inside a row, each call
			/// moves to the next column, or to ObjectEnd after the last.
			/// </summary>
			public bool Read()
			{
				// Resetting the chunk offset makes GetBlob and GetText start at the beginning of
				// each new value.
				dataOffset = 0;
				if (dataReader == null)
				{
					Token = ObjectReaderToken.None;
#pragma warning disable CS0618
					Type = ObjectReaderFieldType.None;
#pragma warning restore
					return false;
				}

				// While a JSON value is being replayed, its tokens are passed through first. When
				// the JSON reader runs out, it is dropped and the same call goes on to the next
				// column.
				if (jsonFieldReader != null)
				{
					if (jsonFieldReader.Read())
					{
						Token = jsonFieldReader.Token;
						Type = jsonFieldReader.Type;
						insideJsonFieldReader = true;
						return true;
					}
					else
					{
						jsonFieldReader = null;
						insideJsonFieldReader = false;
					}
				}
				else
				{
					if (Token == ObjectReaderToken.None)
					{
						Token = ObjectReaderToken.ArrayStart;
#pragma warning disable CS0618
						Type = ObjectReaderFieldType.Array;
#pragma warning restore
						return true;
					}
					if (Token == ObjectReaderToken.ArrayStart || Token == ObjectReaderToken.ObjectEnd)
					{
						if (!dataReader.Read())
						{
							dataReader.Dispose();
							dataReader = null;
							Token = ObjectReaderToken.EndOfData;
#pragma warning disable CS0618
							Type = ObjectReaderFieldType.None;
#pragma warning restore
							return true;
						}
						else
						{
							// column is set to -1 at row start, so the next Read moves to column
							// 0.
							column = -1;
							Token = ObjectReaderToken.ObjectStart;
#pragma warning disable CS0618
							Type = ObjectReaderFieldType.Object;
#pragma warning restore
							return true;
						}
					}
				}

				if (column < dataReader.FieldCount - 1)
				{
					column++;
					insideJsonFieldReader = false;
					ObjectReaderField field = Schema.Fields[column];
					// A non-null value in an Object or Array column is parsed as JSON. When nested
					// objects are on and the nested schema has fields, the parser is typed by that
					// schema. The member's token is the parser's first token, and JSON text with
					// no tokens is reported as MemberNull.
					if (!dataReader.IsDBNull(column) && field != null)
					{
						if (field.Type == ObjectReaderFieldType.Array
#pragma warning restore
							|| field.Type == ObjectReaderFieldType.Object
#pragma warning disable CS0618
							)
#pragma warning restore
						{
							string value = GetString();
							if (supportNestedObjects && field.Nested != null && !field.Nested.IsEmpty)
							{
								jsonFieldReader = new RichJsonStreamReader(value, field.Nested);
							}
							else
							{
								jsonFieldReader = new JsonStreamReader();
								((JsonStreamReader)jsonFieldReader).Init(value);
							}

							if (!jsonFieldReader.Read())
							{
								jsonFieldReader = null;
								Token = ObjectReaderToken.MemberNull;
#pragma warning disable CS0618
								Type = ObjectReaderFieldType.None;
#pragma warning restore
							}
							else
							{
								Token = jsonFieldReader.Token;
								Type = jsonFieldReader.Type;
							}
							return true;
						}
					}

					jsonFieldReader = null;
					// Type comes from the schema field when it has one. Otherwise it comes from
					// the column's declared type for a null, or from the value's runtime type.
					Token = dataReader.IsDBNull(column) ? ObjectReaderToken.MemberNull : ObjectReaderToken.MemberValue;
#pragma warning disable CS0618
					if (field != null && field.Type != ObjectReaderFieldType.None)
#pragma warning restore
						Type = field.Type;
					else if (Token == ObjectReaderToken.MemberNull)
						Type = Utils.DbTypeToObjectReaderFieldType(Utils.TypeToDbType(dataReader.GetFieldType(column)));
					else
						Type = Utils.DbTypeToObjectReaderFieldType(Utils.TypeToDbType(dataReader.GetValue(column).GetType()));
				}
				else
				{
					// Past the last column the row ends. The next Read advances the result set.
					Token = ObjectReaderToken.ObjectEnd;
#pragma warning disable CS0618
					Type = ObjectReaderFieldType.Object;
#pragma warning restore
				}

				return true;
			}

			/// <summary>
			/// The same state machine as Read, using async calls. Each step also returns false when
			/// cancellation has been requested, although the state has already moved on.
			/// </summary>
			public async Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
			{
				dataOffset = 0;
				if (dataReader == null)
				{
					Token = ObjectReaderToken.None;
#pragma warning disable CS0618
					Type = ObjectReaderFieldType.None;
#pragma warning restore
					return false;
				}

				if (jsonFieldReader != null)
				{
					if (await jsonFieldReader.ReadAsync(cancellationToken).ConfigureAwait(false))
					{
						Token = jsonFieldReader.Token;
						Type = jsonFieldReader.Type;
						insideJsonFieldReader = true;
						return !cancellationToken.IsCancellationRequested;
					}
					else
					{
						jsonFieldReader = null;
						insideJsonFieldReader = false;
					}
				}
				else
				{
					if (Token == ObjectReaderToken.None)
					{
						Token = ObjectReaderToken.ArrayStart;
#pragma warning disable CS0618
						Type = ObjectReaderFieldType.Array;
#pragma warning restore
						return !cancellationToken.IsCancellationRequested;
					}
					if (Token == ObjectReaderToken.ArrayStart || Token == ObjectReaderToken.ObjectEnd)
					{
						if (!(await dataReader.ReadAsync(cancellationToken).ConfigureAwait(false)))
						{
							dataReader.Dispose();
							dataReader = null;
							Token = ObjectReaderToken.EndOfData;
#pragma warning disable CS0618
							Type = ObjectReaderFieldType.None;
#pragma warning restore
							return !cancellationToken.IsCancellationRequested;
						}
						else
						{
							column = -1;
							Token = ObjectReaderToken.ObjectStart;
#pragma warning disable CS0618
							Type = ObjectReaderFieldType.Object;
#pragma warning restore
							return !cancellationToken.IsCancellationRequested;
						}
					}
				}

				if (column < dataReader.FieldCount - 1)
				{
					column++;
					insideJsonFieldReader = false;
					ObjectReaderField field = Schema.Fields[column];
					if (!dataReader.IsDBNull(column) && field != null)
					{
						if (field.Type == ObjectReaderFieldType.Array
#pragma warning restore
							|| field.Type == ObjectReaderFieldType.Object
#pragma warning disable CS0618
							)
#pragma warning restore
						{
							string value = GetString();
							if (supportNestedObjects && field.Nested != null && !field.Nested.IsEmpty)
							{
								jsonFieldReader = new RichJsonStreamReader(value, field.Nested);
							}
							else
							{
								jsonFieldReader = new JsonStreamReader();
								((JsonStreamReader)jsonFieldReader).Init(value);
							}

							if (!(await jsonFieldReader.ReadAsync(cancellationToken).ConfigureAwait(false)))
							{
								jsonFieldReader = null;
								Token = ObjectReaderToken.MemberNull;
#pragma warning disable CS0618
								Type = ObjectReaderFieldType.None;
#pragma warning restore
							}
							else
							{
								Token = jsonFieldReader.Token;
								Type = jsonFieldReader.Type;
							}
							return !cancellationToken.IsCancellationRequested;
						}
					}

					jsonFieldReader = null;
					Token = dataReader.IsDBNull(column) ? ObjectReaderToken.MemberNull : ObjectReaderToken.MemberValue;
#pragma warning disable CS0618
					if (field != null && field.Type != ObjectReaderFieldType.None)
#pragma warning restore
						Type = field.Type;
					else if (Token == ObjectReaderToken.MemberNull)
						Type = Utils.DbTypeToObjectReaderFieldType(Utils.TypeToDbType(dataReader.GetFieldType(column)));
					else
						Type = Utils.DbTypeToObjectReaderFieldType(Utils.TypeToDbType(dataReader.GetValue(column).GetType()));
				}
				else
				{
					Token = ObjectReaderToken.ObjectEnd;
#pragma warning disable CS0618
					Type = ObjectReaderFieldType.Object;
#pragma warning restore
				}

				return !cancellationToken.IsCancellationRequested;
			}

			/// <summary>
			/// Index of the current column; -1 before the first column of a row.
			/// </summary>
			private int column = -1;

			private IProvider provider;
			private InternalConnection connection;
			private bool disposeProvider;
			private IResultSet dataReader;
			/// <summary>
			/// Non-null while a JSON value is being replayed. insideJsonFieldReader turns true from
			/// the JSON reader's second token onward.
			/// </summary>
			private IObjectReader jsonFieldReader;
			private bool insideJsonFieldReader;
			/// <summary>
			/// Position for chunked reads; -1 marks the value as fully read.
			/// </summary>
			private long dataOffset = 0;
			private ObjectReaderSchema schema;
			private bool utcDates;
			private bool supportNestedObjects;
		}

		// A parameter collection that replays a list of rows for the service's bulk execution. It
		// takes its names and types from the first row, with null values, and each Next copies the
		// next row's values into it by name. The bulk paths name every row's members p0, p1 and so
		// on by position, so the names line up across rows.
		public sealed class BatchParameters : Devart.Connectivity.Sql.Parameters, IBulkParameters
		{
			private IEnumerator<IParameters> parameters;

			public BatchParameters(IEnumerable<IParameters> parameters)
			{
				// An empty list gives a collection with no parameters, and Next then returns false
				// at once.
				if (parameters.Count() > 0)
				{
					foreach (IParameter parameter in parameters.First())
						this.Add(parameter.Name, parameter.DbType, null);
				}
				this.parameters = parameters.GetEnumerator();
			}

			/// <summary>
			/// Returns false once the rows are used up. The values stay null until the first call
			/// moves to the first row.
			/// </summary>
			public bool Next()
			{
				if (parameters.MoveNext())
				{
					foreach (IParameter parameter in parameters.Current)
						this[parameter.Name].Value = parameter.Value;
					return true;
				}
				return false;
			}

			public Task<bool> NextAsync(CancellationToken cancellationToken = default(CancellationToken))
			{
				return Task.FromResult(Next());
			}
		}

		// Reads the input tokens and issues one INSERT each time a top-level object ends, using
		// the members collected since the previous object ended. With returning columns, the
		// statement gets a RETURNING clause and the first returned row becomes the result. If the
		// input holds several objects, only the last one's row is kept. Without returning, the
		// result is an empty reader.
		protected virtual async Task<IObjectReader> ExecuteSingleRowInsert(InternalConnection connection, string table, string[] returning, IObjectReader parameters, CancellationToken cancellationToken)
		{
			bool hasReturning = returning != null && returning.Length > 0;

			IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();
			IObjectReader result = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };

			while (await (parameters.ReadAsync(cancellationToken)).ConfigureAwait(false))
			{
				// A nested object or array member is bound as a JSON string under its validated
				// name.
				if ((parameters.Token == ObjectReaderToken.ObjectStart || parameters.Token == ObjectReaderToken.ArrayStart) && parameters.Depth > 1)
				{
					// Object or Array as a member value
					operationParameters.Add(SqlGenerator.ValidateName(parameters.GetName()), DbType.String, parameters.ToJsonString());
				}
				else if (parameters.Token == ObjectReaderToken.ObjectEnd && parameters.Depth == 0)
				{
					// Column names are quoted before each parameter is renamed to p0, p1 and so
					// on. The column list keeps the real names while the placeholders become
					// positional: members a and b bind p0 and p1.
					int index = 0;
					List<string> columns = new List<string>();
					foreach (IParameter parameter in operationParameters)
					{
						columns.Add(SqlGenerator.Quote(parameter.Name));
						operationParameters.RenameParameter(parameter.Name, "p" + index.ToString());
						index++;
					}

					string commandText = $"INSERT INTO {SqlGenerator.GetValidTableName(table)}({string.Join(",", columns)}) VALUES({string.Join(",", operationParameters.Select(p => SqlGenerator.ParameterPrefix + p.Name))})";
					if (hasReturning)
						commandText += $" RETURNING {string.Join(",", returning.Select(c => SqlGenerator.Quote(c)))}";

					// Writes pass false for the cache bypass flag. The wrapper gets
					// disposeProvider false, so disposing it frees only the result set and the
					// connection's busy flag.
					using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, operationParameters, false))
					{
						IResultSet dataReader = await operation.ExecuteAsync(operationParameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false);
						using (ObjectReaderWrapper reader = new ObjectReaderWrapper(this, connection, dataReader, this.connectionOptions.UtcDates, SupportNestedObjects, false))
						{
							if (hasReturning)
							{
								ArrayReader wrapper = new ArrayReader(reader);
								var returningResult = new List<Dictionary<object, object>>();
								if (await wrapper.MoveNext(cancellationToken).ConfigureAwait(false))
									returningResult.Add(await wrapper.Current.ToDictionaryAsync(cancellationToken).ConfigureAwait(false));

								result = new DictionaryObjectReader(returningResult) { Schema = reader.Schema };
							}
						}
					}

					// A fresh collection lets the next object in the input become its own INSERT.
					columns.Clear();
					operationParameters = new Devart.Connectivity.Sql.Parameters();
				}
				else if (parameters.Token == ObjectReaderToken.MemberValue || parameters.Token == ObjectReaderToken.MemberNull)
				{
					// Member names pass through ValidateName before they become parameter names.
					string name = SqlGenerator.ValidateName(parameters.GetName());
					if (parameters.Token != ObjectReaderToken.MemberNull)
						operationParameters.Add(name, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(parameters.Type, false)), parameters.GetValue());
					else
						operationParameters.Add(name, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(parameters.Type, false)), null);
				}
			}

			return result;
		}

		// Works like the single-row insert, issuing one UPDATE per top-level object. Members named
		// in keys form the WHERE clause and the rest form SET, and each is renamed p0, p1 and so
		// on in member order. Rows affected are summed over all objects and returned in the
		// properties of an empty reader.
		protected virtual async Task<IObjectReader> ExecuteSingleRowUpdate(InternalConnection connection, string table, string[] keys, IObjectReader parameters, CancellationToken cancellationToken)
		{
			IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();
			int recordsAffected = 0;
			while (await (parameters.ReadAsync(cancellationToken)).ConfigureAwait(false))
			{
				if ((parameters.Token == ObjectReaderToken.ObjectStart || parameters.Token == ObjectReaderToken.ArrayStart) && parameters.Depth > 1)
				{
					// Object or Array as a member value
					operationParameters.Add(SqlGenerator.ValidateName(parameters.GetName()), DbType.String, parameters.ToJsonString());
				}
				else if (parameters.Token == ObjectReaderToken.ObjectEnd && parameters.Depth == 0)
				{
					int index = 0;
					Dictionary<string, IParameter> columns = new Dictionary<string, IParameter>();
					Dictionary<string, IParameter> keyColumns = new Dictionary<string, IParameter>();
					foreach (IParameter parameter in operationParameters)
					{
						// The key test uses the validated member name, so keys must match names as
						// ValidateName returns them.
						if (keys.Contains(parameter.Name))
							keyColumns.Add(SqlGenerator.Quote(parameter.Name), parameter);
						else
							columns.Add(SqlGenerator.Quote(parameter.Name), parameter);

						operationParameters.RenameParameter(parameter.Name, "p" + index.ToString());
						index++;
					}

					// An object whose members are all keys has nothing to set and throws
					// ProviderException.
					if (columns.Count() == 0)
						throw new ProviderException("There are no columns to update for the '" + table + "' table - all the specified columns are key columns.");

					string commandText = $"UPDATE {SqlGenerator.GetValidTableName(table)} SET {string.Join(",", columns.Select(c => c.Key + "=" + SqlGenerator.ParameterPrefix + c.Value.Name))}";
					// Each key condition comes from GetFilterCondition, so a null key value gives
					// IS NULL instead of an equality. For members id (a key) then name, SET binds
					// p1 and WHERE binds p0.
					commandText += $" WHERE {string.Join(" AND ", keyColumns.Select(c => GetFilterCondition(c.Key, SqlGenerator.ParameterPrefix + c.Value.Name, c.Value.Value)))}";

					using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, operationParameters, false))
					using (ObjectReaderWrapper wrapper = new ObjectReaderWrapper(this, connection, await operation.ExecuteAsync(operationParameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false), this.connectionOptions.UtcDates, SupportNestedObjects, false))
						recordsAffected += wrapper.RecordsAffected;

					keyColumns.Clear();
					columns.Clear();
					operationParameters = new Devart.Connectivity.Sql.Parameters();
				}
				else if (parameters.Token == ObjectReaderToken.MemberValue || parameters.Token == ObjectReaderToken.MemberNull)
				{
					string name = SqlGenerator.ValidateName(parameters.GetName());
					if (parameters.Token != ObjectReaderToken.MemberNull)
						operationParameters.Add(name, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(parameters.Type, false)), parameters.GetValue());
					else
						operationParameters.Add(name, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(parameters.Type, false)), null);
				}
			}

			ObjectReaderProperties properties = new ObjectReaderProperties();
			properties.SetRowsAffected(recordsAffected);

			return new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema(), Properties = properties };
		}

		// Every member of an object becomes a WHERE condition, joined with AND, so a row must
		// match all the values supplied. Null values give IS NULL. Rows affected are summed over
		// all objects, as in the update.
		protected virtual async Task<IObjectReader> ExecuteSingleRowDelete(InternalConnection connection, string table, IObjectReader parameters, CancellationToken cancellationToken)
		{
			IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();
			int recordsAffected = 0;
			while (await (parameters.ReadAsync(cancellationToken)).ConfigureAwait(false))
			{
				if ((parameters.Token == ObjectReaderToken.ObjectStart || parameters.Token == ObjectReaderToken.ArrayStart) && parameters.Depth > 1)
				{
					// Object or Array as a member value
					operationParameters.Add(SqlGenerator.ValidateName(parameters.GetName()), DbType.String, parameters.ToJsonString());
				}
				else if (parameters.Token == ObjectReaderToken.ObjectEnd && parameters.Depth == 0)
				{
					int index = 0;
					Dictionary<string, IParameter> keyColumns = new Dictionary<string, IParameter>();
					foreach (IParameter parameter in operationParameters)
					{
						keyColumns.Add(SqlGenerator.Quote(parameter.Name), parameter);
						operationParameters.RenameParameter(parameter.Name, "p" + index.ToString());
						index++;
					}

					string commandText = $"DELETE FROM {SqlGenerator.GetValidTableName(table)}";
					commandText += $" WHERE {string.Join(" AND ", keyColumns.Select(c => GetFilterCondition(c.Key, SqlGenerator.ParameterPrefix + c.Value.Name, c.Value.Value)))}";

					using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, operationParameters, false))
					using (ObjectReaderWrapper wrapper = new ObjectReaderWrapper(this, connection, await operation.ExecuteAsync(operationParameters, SqlOperationBehavior.Default, cancellationToken).ConfigureAwait(false), this.connectionOptions.UtcDates, SupportNestedObjects, false))
						recordsAffected += wrapper.RecordsAffected;

					keyColumns.Clear();
					operationParameters = new Devart.Connectivity.Sql.Parameters();
				}
				else if (parameters.Token == ObjectReaderToken.MemberValue || parameters.Token == ObjectReaderToken.MemberNull)
				{
					string name = SqlGenerator.ValidateName(parameters.GetName());
					if (parameters.Token != ObjectReaderToken.MemberNull)
						operationParameters.Add(name, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(parameters.Type, false)), parameters.GetValue());
					else
						operationParameters.Add(name, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(parameters.Type, false)), null);
				}
			}

			ObjectReaderProperties properties = new ObjectReaderProperties();
			properties.SetRowsAffected(recordsAffected);

			return new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema(), Properties = properties };
		}

		// Runs the batch row by row. An override can call ExecuteBatchInsertInternal with
		// useBulkApi set to true instead.
		protected virtual async Task<IObjectReader> ExecuteBatchInsert(InternalConnection connection, string table, string[] returning, IObjectReader parameters, CancellationToken cancellationToken)
		{
			return await ExecuteBatchInsertInternal(connection, table, returning, parameters, false, cancellationToken).ConfigureAwait(false);
		}

		// Without the bulk API, each array element runs through ExecuteSingleRowInsert and yields
		// result rows in input order. A row is the returned row, an empty row when nothing is
		// requested back, or a row holding only the error field when that insert throws. With
		// returning columns but no row returned, nothing is added for that element. A failure does
		// not stop the batch.
		protected async Task<IObjectReader> ExecuteBatchInsertInternal(InternalConnection connection, string table, string[] returning, IObjectReader parameters, bool useBulkApi, CancellationToken cancellationToken)
		{
			if (useBulkApi)
				return await ExecuteBulkApiBatchInsert(connection, table, returning, parameters, cancellationToken).ConfigureAwait(false);

			bool hasReturning = returning != null && returning.Length > 0;

			ObjectReaderSchema resultSchema = new ObjectReaderSchema();
			var result = new List<Dictionary<object, object>>();
			ArrayReader batchReader = new ArrayReader(parameters);
			while (await batchReader.MoveNext(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					IObjectReader rowReader = await ExecuteSingleRowInsert(connection, table, returning, batchReader.Current, cancellationToken).ConfigureAwait(false);
					if (hasReturning)
					{
						// The result schema is the one from the last successful insert with
						// returning columns; the error field is appended to it below.
						resultSchema = rowReader.Schema;
						ArrayReader wrapper = new ArrayReader(rowReader);
						if (await wrapper.MoveNext(cancellationToken).ConfigureAwait(false))
						{
							result.Add(await wrapper.Current.ToDictionaryAsync(cancellationToken).ConfigureAwait(false));
						}
					}
					else
						result.Add(new Dictionary<object, object>());
				}
				catch (Exception e)
				{
					result.Add(new Dictionary<object, object> { { BatchRowReportErrorField, e.Message } });
					// Reads the failed element to its end before the array reader moves on.
					while (await batchReader.Current.ReadAsync(cancellationToken).ConfigureAwait(false))
						;
				}
			}

			DictionaryObjectReader resultReader = new DictionaryObjectReader(result) { Schema = resultSchema };
			resultReader.Schema.Add(BatchRowReportErrorField, ObjectReaderFieldType.String);

			return resultReader;
		}

		// Collects every element into a parameter set whose members are named p0, p1 and so on by
		// position. Then it runs one INSERT through the service's bulk execution. The column list
		// comes from the input's schema, and p<i> is bound to the i-th schema field, so every
		// element must list its members in schema order. A null schema throws ArgumentException.
		protected virtual async Task<IObjectReader> ExecuteBulkApiBatchInsert(InternalConnection connection, string table, string[] returning, IObjectReader parameters, CancellationToken cancellationToken)
		{
			if (parameters.Schema == null)
				throw new ArgumentException("Parameters schema is empty.");

			bool hasReturning = returning != null && returning.Length > 0;

			List<IParameters> batchParameters = new List<IParameters>();
			ArrayReader batchReader = new ArrayReader(parameters);
			while (await batchReader.MoveNext(cancellationToken).ConfigureAwait(false))
			{
				IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();
				int index = 0;
				IObjectReader rowReader = batchReader.Current;
				while (await (rowReader.ReadAsync(cancellationToken)).ConfigureAwait(false))
				{
					if ((rowReader.Token == ObjectReaderToken.ObjectStart || rowReader.Token == ObjectReaderToken.ArrayStart) && rowReader.Depth > 1)
					{
						// Object or Array as a member value
						operationParameters.Add("p" + index++, DbType.String, rowReader.ToJsonString());
					}
					else
					{
						switch (rowReader.Token)
						{
							case ObjectReaderToken.ObjectEnd:
								if (rowReader.Depth == 0)
									batchParameters.Add(operationParameters);
								break;
							case ObjectReaderToken.MemberValue:
							case ObjectReaderToken.MemberNull:
								if (rowReader.Token != ObjectReaderToken.MemberNull)
									operationParameters.Add("p" + index++, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(rowReader.Type, false)), rowReader.GetValue());
								else
									operationParameters.Add("p" + index++, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(rowReader.Type, false)), null);
								break;
						}
					}
				}
			}

			if (batchParameters.Count > 0)
			{
				string commandText = $"INSERT INTO {SqlGenerator.GetValidTableName(table)}({string.Join(",", parameters.Schema.Fields.Select(f => SqlGenerator.Quote(SqlGenerator.ValidateName(f.Name))))}) VALUES({string.Join(",", Enumerable.Range(0, parameters.Schema.Fields.Count).Select(i => SqlGenerator.ParameterPrefix + "p" + i.ToString()))})";
				if (hasReturning)
					commandText += $" RETURNING {string.Join(",", returning.Select(c => SqlGenerator.Quote(c)))}";

				// The bulk result is returned as a wrapper without the error field. Only the empty
				// case below adds that field.
				BatchParameters bulkParameters = new BatchParameters(batchParameters);
				using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, bulkParameters, false))
				{
					IResultSet dataReader = await ((IOperation)operation).BulkExecuteAsync(bulkParameters, cancellationToken).ConfigureAwait(false);
					ObjectReaderWrapper wrapper = new ObjectReaderWrapper(this, connection, dataReader, this.connectionOptions.UtcDates, SupportNestedObjects, false);
					bulkParameters = null;
					batchParameters.Clear();
					return wrapper;
				}
			}
			else
			{
				// No elements means nothing to execute; the result is an empty reader whose schema
				// holds only the error field.
				DictionaryObjectReader emptyResult = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };
				emptyResult.Schema.Add(BatchRowReportErrorField, ObjectReaderFieldType.String);
				return emptyResult;
			}
		}

		// Runs the batch row by row. An override can call ExecuteBatchUpdateInternal with
		// useBulkApi set to true instead.
		protected virtual async Task<IObjectReader> ExecuteBatchUpdate(InternalConnection connection, string table, string[] keys, IObjectReader parameters, CancellationToken cancellationToken)
		{
			return await ExecuteBatchUpdateInternal(connection, table, keys, parameters, false, cancellationToken).ConfigureAwait(false);
		}

		// On the row-by-row path, each element yields one result row: empty on success, or holding
		// only the error message when that update throws. The per-element rows affected are not
		// collected into the batch result.
		protected async Task<IObjectReader> ExecuteBatchUpdateInternal(InternalConnection connection, string table, string[] keys, IObjectReader parameters, bool useBulkApi, CancellationToken cancellationToken)
		{
			if (useBulkApi)
				return await ExecuteBulkApiBatchUpdate(connection, table, keys, parameters, cancellationToken).ConfigureAwait(false);

			ObjectReaderSchema resultSchema = new ObjectReaderSchema();
			var result = new List<Dictionary<object, object>>();
			ArrayReader batchReader = new ArrayReader(parameters);
			while (await batchReader.MoveNext(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					IObjectReader rowReader = await ExecuteSingleRowUpdate(connection, table, keys, batchReader.Current, cancellationToken).ConfigureAwait(false);
					result.Add(new Dictionary<object, object>());
				}
				catch (Exception e)
				{
					result.Add(new Dictionary<object, object> { { BatchRowReportErrorField, e.Message } });
					while (await batchReader.Current.ReadAsync(cancellationToken).ConfigureAwait(false))
						;
				}
			}
			resultSchema = new ObjectReaderSchema();
			resultSchema.Add(BatchRowReportErrorField, ObjectReaderFieldType.String);

			return new DictionaryObjectReader(result) { Schema = resultSchema };
		}

		// Builds rows as the bulk insert does, then splits the schema fields into SET and WHERE by
		// testing their validated names against keys. Placeholders follow schema position. With
		// schema (id, name) and key id, SET binds name to p1 and WHERE binds id to p0. All key
		// conditions are plain equalities.
		protected virtual async Task<IObjectReader> ExecuteBulkApiBatchUpdate(InternalConnection connection, string table, string[] keys, IObjectReader parameters, CancellationToken cancellationToken)
		{
			if (parameters.Schema == null)
				throw new ArgumentException("Parameters schema is empty.");

			List<IParameters> batchParameters = new List<IParameters>();
			ArrayReader batchReader = new ArrayReader(parameters);
			while (await batchReader.MoveNext(cancellationToken).ConfigureAwait(false))
			{
				IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();
				int index = 0;
				IObjectReader rowReader = batchReader.Current;
				while (await (rowReader.ReadAsync(cancellationToken)).ConfigureAwait(false))
				{
					if ((rowReader.Token == ObjectReaderToken.ObjectStart || rowReader.Token == ObjectReaderToken.ArrayStart) && rowReader.Depth > 1)
					{
						// Object or Array as a member value
						operationParameters.Add("p" + index++, DbType.String, rowReader.ToJsonString());
					}
					else
					{
						switch (rowReader.Token)
						{
							case ObjectReaderToken.ObjectEnd:
								if (rowReader.Depth == 0)
									batchParameters.Add(operationParameters);
								break;
							case ObjectReaderToken.MemberValue:
							case ObjectReaderToken.MemberNull:
								if (rowReader.Token != ObjectReaderToken.MemberNull)
									operationParameters.Add("p" + index++, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(rowReader.Type, false)), rowReader.GetValue());
								else
									operationParameters.Add("p" + index++, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(rowReader.Type, false)), null);
								break;
						}
					}
				}
			}

			if (batchParameters.Count > 0)
			{
				int index = 0;
				Dictionary<string, string> columns = new Dictionary<string, string>();
				Dictionary<string, string> keyColumns = new Dictionary<string, string>();
				foreach (ObjectReaderField field in parameters.Schema.Fields)
				{
					string name = SqlGenerator.ValidateName(field.Name);
					if (keys.Contains(name))
						keyColumns.Add(SqlGenerator.Quote(name), SqlGenerator.ParameterPrefix + "p" + index.ToString());
					else
						columns.Add(SqlGenerator.Quote(name), SqlGenerator.ParameterPrefix + "p" + index.ToString());
					index++;
				}

				// A schema made only of key fields has nothing to set and throws ProviderException
				// before anything runs.
				if (columns.Count() == 0)
					throw new ProviderException("There are no columns to update for the '" + table + "' table - all the specified columns are key columns.");

				string commandText = $"UPDATE {SqlGenerator.GetValidTableName(table)} SET {string.Join(", ", columns.Select(c => c.Key + " = " + c.Value))}";
				commandText += $" WHERE {string.Join(" AND ", keyColumns.Select(c => c.Key + " = " + c.Value))}";

				BatchParameters bulkParameters = new BatchParameters(batchParameters);
				using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, bulkParameters, false))
				{
					IResultSet dataReader = await ((IOperation)operation).BulkExecuteAsync(bulkParameters, cancellationToken).ConfigureAwait(false);
					ObjectReaderWrapper wrapper = new ObjectReaderWrapper(this, connection, dataReader, this.connectionOptions.UtcDates, SupportNestedObjects, false);
					bulkParameters = null;
					batchParameters.Clear();
					return wrapper;
				}
			}
			else
			{
				DictionaryObjectReader emptyResult = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };
				emptyResult.Schema.Add(BatchRowReportErrorField, ObjectReaderFieldType.String);
				return emptyResult;
			}
		}

		// Runs the batch row by row. An override can call ExecuteBatchDeleteInternal with
		// useBulkApi set to true instead.
		protected virtual async Task<IObjectReader> ExecuteBatchDelete(InternalConnection connection, string table, IObjectReader parameters, CancellationToken cancellationToken)
		{
			return await ExecuteBatchDeleteInternal(connection, table, parameters, false, cancellationToken).ConfigureAwait(false);
		}

		// Same per-element result rows as the row-by-row update: empty on success, or holding only
		// the error message on failure.
		protected async Task<IObjectReader> ExecuteBatchDeleteInternal(InternalConnection connection, string table, IObjectReader parameters, bool useBulkApi, CancellationToken cancellationToken)
		{
			if (useBulkApi)
				return await ExecuteBulkApiBatchDelete(connection, table, parameters, cancellationToken).ConfigureAwait(false);

			ObjectReaderSchema resultSchema = new ObjectReaderSchema();
			var result = new List<Dictionary<object, object>>();
			ArrayReader batchReader = new ArrayReader(parameters);
			while (await batchReader.MoveNext(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					IObjectReader rowReader = await ExecuteSingleRowDelete(connection, table, batchReader.Current, cancellationToken).ConfigureAwait(false);
					result.Add(new Dictionary<object, object>());
				}
				catch (Exception e)
				{
					result.Add(new Dictionary<object, object> { { BatchRowReportErrorField, e.Message } });
					while (await batchReader.Current.ReadAsync(cancellationToken).ConfigureAwait(false))
						;
				}
			}

			resultSchema = new ObjectReaderSchema();
			resultSchema.Add(BatchRowReportErrorField, ObjectReaderFieldType.String);

			return new DictionaryObjectReader(result) { Schema = resultSchema };
		}

		// Every schema field becomes an equality condition with the placeholder of its position.
		// Schema (id, code) gives a WHERE clause with id = p0 AND code = p1, using the generator's
		// quoting and prefix.
		protected virtual async Task<IObjectReader> ExecuteBulkApiBatchDelete(InternalConnection connection, string table, IObjectReader parameters, CancellationToken cancellationToken)
		{
			if (parameters.Schema == null)
				throw new ArgumentException("Parameters schema is empty.");

			List<IParameters> batchParameters = new List<IParameters>();
			ArrayReader batchReader = new ArrayReader(parameters);
			while (await batchReader.MoveNext(cancellationToken).ConfigureAwait(false))
			{
				IParameters operationParameters = new Devart.Connectivity.Sql.Parameters();
				int index = 0;
				IObjectReader rowReader = batchReader.Current;
				while (await (rowReader.ReadAsync(cancellationToken)).ConfigureAwait(false))
				{
					if ((rowReader.Token == ObjectReaderToken.ObjectStart || rowReader.Token == ObjectReaderToken.ArrayStart) && rowReader.Depth > 1)
					{
						// Object or Array as a member value
						operationParameters.Add("p" + index++, DbType.String, rowReader.ToJsonString());
					}
					else
					{
						switch (rowReader.Token)
						{
							case ObjectReaderToken.ObjectEnd:
								if (rowReader.Depth == 0)
									batchParameters.Add(operationParameters);
								break;
							case ObjectReaderToken.MemberValue:
							case ObjectReaderToken.MemberNull:
								if (rowReader.Token != ObjectReaderToken.MemberNull)
									operationParameters.Add("p" + index++, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(rowReader.Type, false)), rowReader.GetValue());
								else
									operationParameters.Add("p" + index++, Utils.TypeToDbType(Utils.ObjectReaderFieldTypeToType(rowReader.Type, false)), null);
								break;
						}
					}
				}
			}

			if (batchParameters.Count > 0)
			{
				string commandText = $"DELETE FROM {SqlGenerator.GetValidTableName(table)}";
				commandText += $" WHERE {string.Join(" AND ", Enumerable.Range(0, parameters.Schema.Fields.Count).Select(i => SqlGenerator.Quote(SqlGenerator.ValidateName(parameters.Schema.Fields[i].Name)) + " = " + SqlGenerator.ParameterPrefix + "p" + i.ToString()))}";

				BatchParameters bulkParameters = new BatchParameters(batchParameters);
				using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandText, bulkParameters, false))
				{
					IResultSet dataReader = await ((IOperation)operation).BulkExecuteAsync(bulkParameters, cancellationToken).ConfigureAwait(false);
					ObjectReaderWrapper wrapper = new ObjectReaderWrapper(this, connection, dataReader, this.connectionOptions.UtcDates, SupportNestedObjects, false);
					bulkParameters = null;
					batchParameters.Clear();
					return wrapper;
				}
			}
			else
			{
				DictionaryObjectReader emptyResult = new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = new ObjectReaderSchema() };
				emptyResult.Schema.Add(BatchRowReportErrorField, ObjectReaderFieldType.String);
				return emptyResult;
			}
		}

		// Runs one SELECT of the requested columns, filtered by key values. An array input may
		// hold at most one element; a second element throws InvalidOperationException. Each
		// parameter in keyColumns, or every parameter when keyColumns is null, becomes a WHERE
		// condition with a positional name.
		protected async Task<IObjectReader> ExecuteSingleRowLookup(InternalConnection connection, string table, IEnumerable<KeyValuePair<string, string>> columns, string[] keyColumns, IObjectReader parameters, bool caseInsensitive, ObjectReaderProperties properties, CancellationToken cancellationToken, bool bypassCache, bool disposeProvider)
		{
			IParameters operationParameters = null;
			if (IsBatch(parameters))
			{
				ArrayReader wrapper = new ArrayReader(parameters);
				if (await wrapper.MoveNext().ConfigureAwait(false))
					operationParameters = await ConvertParameters(wrapper.Current).ConfigureAwait(false);
				if (await wrapper.MoveNext().ConfigureAwait(false))
					throw new InvalidOperationException("Lookup action cannot process bulk parameters.");
			}
			else
				operationParameters = await ConvertParameters(parameters).ConfigureAwait(false);

			// Input with no values, or only null or DBNull ones, counts as no input. For example,
			// {id: null} gives no WHERE clause.
			if (operationParameters == null || operationParameters.Count == 0 || operationParameters.All(k => k.Value == null || k.Value is DBNull))
				operationParameters = null;

			int index = 0;
			Dictionary<string, IParameter> keys = new Dictionary<string, IParameter>();
			if (operationParameters != null)
				foreach (IParameter parameter in operationParameters)
				{
					if (keyColumns == null || keyColumns.Contains(parameter.Name))
					{
						keys.Add(SqlGenerator.Quote(parameter.Name), parameter);
						operationParameters.RenameParameter(parameter.Name, "p" + index.ToString());
						index++;
					}
				}

			// When no parameter matched keyColumns, nothing is bound and the statement runs
			// unfiltered, in schema-only mode below.
			if (keys.Count == 0)
				operationParameters = null;

			StringBuilder commandBuilder = new StringBuilder();
			index = 0;
			commandBuilder.Append("SELECT ");
			// Each column is quoted. A non-empty alias is validated, quoted and appended, preceded
			// by AS when the generator uses it.
			foreach (KeyValuePair<string, string> column in columns)
			{
				if (index > 0)
					commandBuilder.Append(", ");
				commandBuilder.Append(SqlGenerator.Quote(column.Key));
				if (!string.IsNullOrEmpty(column.Value))
				{
					commandBuilder.Append(" ");
					if (SqlGenerator.UseAsForAlias)
						commandBuilder.Append("AS ");
					commandBuilder.Append(SqlGenerator.Quote(SqlGenerator.ValidateName(column.Value)));
				}
				index++;
			}
			commandBuilder.Append($" FROM {SqlGenerator.GetValidTableName(table)}");
			if (keys.Count > 0)
			{
				commandBuilder.Append($" WHERE {string.Join(" AND ", keys.Select(c => GetFilterCondition(c.Key, SqlGenerator.ParameterPrefix + c.Value.Name, c.Value.Value, caseInsensitive)))}");
			}

			using (ISqlOperation operation = connection.ConnectorService.CreateSqlOperation(commandBuilder.ToString(), operationParameters, bypassCache))
			{
				ObjectReaderWrapper reader = null;
				// As in ExecuteCommandText, the text is recorded, execution is timed and rows
				// affected are copied onto the reader.
				properties.SetNativeCommand(commandBuilder.ToString());
				await properties.MeasureExecution(async () =>
				   {
					   // Without key conditions, the SELECT runs with the schema-only behaviour,
					   // so the caller gets the lookup's columns rather than the whole table.
					   IResultSet setDataReader = await operation.ExecuteAsync(operationParameters, keys.Count > 0 ? SqlOperationBehavior.Default : SqlOperationBehavior.SchemaOnly, cancellationToken).ConfigureAwait(false);
					   reader = new ObjectReaderWrapper(this, connection, setDataReader, connectionOptions.UtcDates, SupportNestedObjects, disposeProvider);
				   }).ConfigureAwait(false);

				properties.SetRowsAffected(reader.RecordsAffected);

				foreach (KeyValuePair<string, object> p in properties)
					reader.Properties.Add(p.Key, p.Value);

				return reader;
			}
		}

		// Builds one WHERE term for a column. A null or DBNull value gives IS NULL,
		// caseInsensitive gives LIKE against the parameter, and anything else gives an equality
		// with the parameter. The column name passed in is quoted here.
		protected virtual string GetFilterCondition(string columnName, string parameterName, object value, bool caseInsensitive = false)
		{
			if (value == null || value is DBNull)
				return $"{SqlGenerator.Quote(columnName)} IS NULL";
			if (caseInsensitive)
				return $"{SqlGenerator.Quote(columnName)} LIKE {parameterName}";
			return $"{SqlGenerator.Quote(columnName)}={parameterName}";
		}
	}

#pragma warning restore
}
