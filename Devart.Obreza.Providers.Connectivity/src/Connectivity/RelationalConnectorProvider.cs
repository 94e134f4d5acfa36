/*
 * Runs schema actions for relational connectors: Execute sends create, drop, check and
 * delete-by-condition actions to their handlers through InternalExecute and passes any other
 * action to the base provider. Create and check deserialize object definitions from JSON,
 * normalize names and columns, load a snapshot of existing database objects once, and then create,
 * recreate, validate or update tables against it. When a tracking key is given, a naming table
 * records each create, rename and drop against the table's original name, so a table can later be
 * found and renamed to its new name. Drops are ordered by counts of child relations and creates by
 * counts of parent relations. Each handler clears the connection's IsBusy flag in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using Devart.Connectivity;
using Devart.Connectivity.Sql;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Obreza.Providers.Connectivity
{
	[ProviderAction(typeof(CreateObjectsAction), 20)]
	[ProviderAction(typeof(DropObjectsAction), 21)]
	[ProviderAction(typeof(CheckObjectsAction), 22)]
	[ProviderAction(typeof(DeleteByConditionAction), 24, Internal = true)]
	public abstract partial class RelationalConnectorProvider<TService, TConnectorOptions> : SqlConnectorProvider<TService, TConnectorOptions>
		where TService : ISqlConnectorService
		where TConnectorOptions : SqlConnectorOptions
	{
		/// <summary>
		/// Provider-specific DDL for creating a table. Callers go through CreateTable, which checks
		/// that columns exist, logs the creation and wraps errors.
		/// </summary>
		protected abstract Task CreateTableInternal(InternalConnection connection, ObjectDto sourceDto, bool createForeignKeys, CancellationToken cancellationToken, string trackingKey = null);

		/// <summary>
		/// Provider-specific rename. It is called only through RenameTable, which logs the rename
		/// under the target name afterwards.
		/// </summary>
		protected abstract Task RenameTableInternal(InternalConnection connection, string sourceName, string originalName, string targetName, CancellationToken cancellationToken, string trackingKey = null);

		/// <summary>
		/// Provider-specific drop. It is called through DropTable, which logs the drop and wraps
		/// errors.
		/// </summary>
		protected abstract Task DropTableInternal(InternalConnection connection, ObjectDto sourceDto, CancellationToken cancellationToken, string trackingKey = null);

		public RelationalConnectorProvider(TConnectorOptions connectionOptions)
			: base(connectionOptions) { }

		public RelationalConnectorProvider(TConnectorOptions connectionOptions, IDictionary<string, object> options)
			: base(connectionOptions, options) { }

		/// <summary>
		/// Each of the four handled actions runs inside InternalExecute with the same fresh
		/// properties object. actionBehaviour reaches only the base call. Any exception, including
		/// one from the base provider, is rethrown after passing through WrapException.
		/// </summary>
		public override async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken,
			ProviderActionBehaviour actionBehaviour = 0, bool disposeProvider = true)
		{
			try
			{
				ObjectReaderProperties actionProperties = new ObjectReaderProperties();

				switch (action)
				{
					case CreateObjectsAction createAction:
						return await InternalExecute((connection) => ExecuteCreateObjects(connection, createAction, parameters, cancellationToken),
							actionProperties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
					case DropObjectsAction dropAction:
						return await InternalExecute((connection) => ExecuteDropObjects(connection, dropAction, parameters, cancellationToken),
							actionProperties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
					case CheckObjectsAction checkAction:
						return await InternalExecute((connection) => ExecuteCheckObjects(connection, checkAction, parameters, cancellationToken),
							actionProperties, disposeProvider, true, cancellationToken).ConfigureAwait(false);
					case DeleteByConditionAction deleteByConditionAction:
						return await InternalExecute((connection) => ExecuteDeleteByCondition(connection, deleteByConditionAction, parameters, cancellationToken),
							actionProperties, disposeProvider, true, cancellationToken).ConfigureAwait(false);

					default:
						return await base.Execute(action, parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
				}

			}
			catch (Exception ex)
			{
				throw WrapException(ex);
			}
		}

		/// <summary>
		/// Normalizes the incoming definitions and makes sure the naming table exists when
		/// tracking. It then either recreates every table, or for each source applies any tracked
		/// rename, creates the table if it is missing and optionally validates its schema. The
		/// normalized sources are serialized back, so the caller sees the corrected names.
		/// </summary>
		protected async Task<IObjectReader> ExecuteCreateObjects(InternalConnection connection, CreateObjectsAction action, IObjectReader parameters, CancellationToken cancellationToken)
		{
			try
			{
				var json = await parameters.ToJsonStringAsync(cancellationToken).ConfigureAwait(false);
				ObjectDto[] sources = JsonConvert.DeserializeObject<ObjectDto[]>(json);

				// Table name corrections
				foreach (ObjectDto sourceObj in sources)
					PrepareSourceObjectForCRUD(sourceObj);

				// The snapshot is read once. CheckTrackingTable updates entries in it after a
				// rename, but tables created in this loop are not added to it.
				ObjectDto[] allObjects = GetAllObjects(connection, true, true, true);

				// The naming table has to exist before CheckTrackingTable reads from it and before
				// LogTableNamingsAction writes to it.
				if (!string.IsNullOrEmpty(action.TrackingKey))
				{
					await CheckNamingTableExists(connection, allObjects, cancellationToken).ConfigureAwait(false);
				}

				if (action.Recreate)
				{
					// Recreate drops and recreates every source and skips both the tracked-rename
					// step and schema validation.
					await RecreateTables(connection, sources, action.CreateForeignKeys, action.TrackingKey, cancellationToken).ConfigureAwait(false);
				}
				else
				{
					foreach (ObjectDto source in sources)
					{
						// check existance of table with data
						string tableName = GetFullTableName(source.Name);
						// This runs before the existence test. A table still stored under its
						// previously tracked name is renamed first, so the test below finds it and
						// does not create a second copy.
						await CheckTrackingTable(action.TrackingKey, source, allObjects, tableName, connection, cancellationToken).ConfigureAwait(false);

						if (!allObjects.Any(t => TableNameEquals(tableName, t.Name)))
						{
							await CreateTable(connection, source, action.CreateForeignKeys, cancellationToken, action.TrackingKey).ConfigureAwait(false);
						}
						else
						{
							if (action.CheckSchema)
							{
								// false is passed for schema update, so on this path existing
								// tables are only validated.
								CheckResult[] checkResults = await CheckTableSchema(connection, source, action.CheckColumnSchema, false, action.TrackingKey, cancellationToken).ConfigureAwait(false);
								Dictionary<string, string> errors = new Dictionary<string, string>();

								// The first table that fails validation aborts the loop. Tables
								// created or renamed for earlier sources remain in place.
								if (checkResults.Any(x => !x.Success))
								{
									string error = $"Table '{tableName}' schema validation failed:";
									errors.Add(source.Name, $"{error}\r\n" + string.Join("\r\n", checkResults.Where(x => !x.Success).Select(x => x.Message)));
								}

								if (errors.Count > 0)
									throw new ProviderException(string.Join("\r\n\r\n", errors.Select(x => x.Value)), errors);
							}
						}
					}
				}

				var stream = new JsonStreamReader();
				stream.Init(JsonConvert.SerializeObject(sources, serializerSettings));
				return stream;
			}

			finally
			{
				// Runs on both success and failure, so the connection is released even when an
				// exception propagates. The flag is written while holding a lock on the connection
				// object.
				lock (connection)
					connection.IsBusy = false;
			}
		}
		/// <summary>
		/// Every source must already exist, otherwise the call throws at once. Schema failures are
		/// collected across all sources and thrown together, keyed by source name. Two failing
		/// sources with the same name make Dictionary.Add throw ArgumentException instead.
		/// </summary>
		protected async Task<IObjectReader> ExecuteCheckObjects(InternalConnection connection, CheckObjectsAction action, IObjectReader parameters, CancellationToken cancellationToken)
		{
			try
			{
				var json = await parameters.ToJsonStringAsync(cancellationToken).ConfigureAwait(false);
				ObjectDto[] sources = JsonConvert.DeserializeObject<ObjectDto[]>(json);

				// Table name corrections
				foreach (ObjectDto sourceObj in sources)
					PrepareSourceObjectForCRUD(sourceObj);

				ObjectDto[] allObjects = GetAllObjects(connection, true, true, true);

				if (!string.IsNullOrEmpty(action.TrackingKey))
				{
					await CheckNamingTableExists(connection, allObjects, cancellationToken).ConfigureAwait(false);
				}

				Dictionary<string, string> errors = new Dictionary<string, string>();

				foreach (ObjectDto source in sources)
				{
					// check existance of table with data
					string tableName = GetFullTableName(source.Name);
					await CheckTrackingTable(action.TrackingKey, source, allObjects, tableName, connection, cancellationToken).ConfigureAwait(false);

					if (!allObjects.Any(t => TableNameEquals(tableName, t.Name)))
					{
						throw new ProviderException($"Object '{tableName}' does not exist.");
					}

					if (action.CheckSchema)
					{
						// With UpdateSchema set, CheckTableSchema is asked to change the table,
						// and the error text below reflects which mode failed.
						CheckResult[] checkResults = await CheckTableSchema(connection, source, action.CheckColumnSchema, action.UpdateSchema, action.TrackingKey, cancellationToken).ConfigureAwait(false);

						if (checkResults.Any(x => !x.Success))
						{
							string error = action.UpdateSchema ?
								$"Object '{tableName}' update schema failed:" :
								$"Object '{tableName}' schema validation failed:";
							errors.Add(source.Name, $"{error}\r\n" + string.Join("\r\n", checkResults.Where(x => !x.Success).Select(x => x.Message)));
						}
					}
				}

				if (errors.Count > 0)
					throw new ProviderException(string.Join("\r\n\r\n", errors.Select(x => x.Value)), errors);

				var stream = new JsonStreamReader();
				stream.Init(JsonConvert.SerializeObject(sources, serializerSettings));
				return stream;
			}

			finally
			{
				lock (connection)
					connection.IsBusy = false;
			}
		}
		/// <summary>
		/// Names are not passed through PrepareSourceObjectForCRUD here. DropTables matches them by
		/// normalized name, and also by the name tracked for each origin. The result is an empty
		/// dictionary reader.
		/// </summary>
		protected async Task<IObjectReader> ExecuteDropObjects(InternalConnection connection, DropObjectsAction action, IObjectReader parameters, CancellationToken cancellationToken)
		{
			try
			{
				var json = await parameters.ToJsonStringAsync(cancellationToken).ConfigureAwait(false);
				ObjectDto[] tables = JsonConvert.DeserializeObject<ObjectDto[]>(json);

				await DropTables(connection, tables, action.TrackingKey, cancellationToken).ConfigureAwait(false);

				return new DictionaryObjectReader(new Dictionary<object, object>());
			}
			finally
			{
				lock (connection)
					connection.IsBusy = false;
			}
		}

		/// <summary>
		/// Operator text is spliced directly into the SQL, so only these pass. The match is
		/// case-insensitive and done after Trim, so " like " is accepted, but it is inserted
		/// untrimmed.
		/// </summary>
		private static readonly HashSet<string> AllowedConditionOperators = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"=", "<>", "!=", "<", ">", "<=", ">=", "LIKE", "NOT LIKE"
		};

		protected async Task<IObjectReader> ExecuteDeleteByCondition(InternalConnection connection, DeleteByConditionAction action, IObjectReader parameters, CancellationToken cancellationToken)
		{
			try
			{
				int rowsAffected = 0;

				IParameters sqlParameters = await ConvertParameters(parameters).ConfigureAwait(false);
				if (sqlParameters != null)
				{
					int i = 0;
					// Maps each quoted original column name to its parameter. The mapping is
					// recorded before the rename below, because afterwards the column name
					// survives only as this key.
					Dictionary<string, IParameter> unqoutedParams = new Dictionary<string, IParameter>();

					foreach (IParameter p in sqlParameters)
					{
						unqoutedParams.Add(SqlGenerator.Quote(p.Name), p);
						// Placeholders become p0, p1, … in enumeration order, independent of the
						// column names. For example, parameters Age and Name become @p0 and @p1.
						sqlParameters.RenameParameter(p.Name, $"p{i}");
						i++;
					}

					string sql = $"DELETE FROM {SqlGenerator.GetValidTableName(action.Table)}";
					List<string> conditions = new List<string>();
					foreach (var p in unqoutedParams)
					{
						// Without operators, GetFilterCondition builds each condition from the
						// value. With operators, the k-th operator applies to the k-th parameter
						// because conditions.Count equals k at that point, and indexing past the
						// end of Operators fails.
						if (action.Operators == null)
							conditions.Add(GetFilterCondition(p.Key, SqlGenerator.ParameterPrefix + p.Value.Name, p.Value.Value));
						else
						{
							string sqlOperator = action.Operators[conditions.Count];
							if (sqlOperator == null || !AllowedConditionOperators.Contains(sqlOperator.Trim()))
								throw new ProviderException($"Unsupported condition operator '{sqlOperator}'.");
							conditions.Add($"{SqlGenerator.Quote(p.Key)} {sqlOperator} {SqlGenerator.ParameterPrefix + p.Value.Name}");
						}
					}
					sql += $" WHERE {String.Join(" AND ", conditions)}";

					// The wrapper is used only to read RecordsAffected. Both the operation and the
					// reader are disposed before the result is built.
					using (var operation = connection.ConnectorService.CreateSqlOperation(sql, sqlParameters))
					using (var reader = new ObjectReaderWrapper(this, connection, await operation.ExecuteAsync(sqlParameters, cancellationToken: cancellationToken).ConfigureAwait(false), connectionOptions.UtcDates, SupportNestedObjects, false))
					{
						rowsAffected += reader.RecordsAffected;
					}
				}

				// The count is returned both as a single-row field typed Int and through the
				// reader's properties.
				var objReader = new DictionaryObjectReader(new Dictionary<object, object> { { "RowsAffected", rowsAffected } });
				objReader.Schema = new ObjectReaderSchema();
				objReader.Schema.Add("RowsAffected", ObjectReaderFieldType.Int);
				objReader.Properties = new ObjectReaderProperties();
				objReader.Properties.SetRowsAffected(rowsAffected);
				return objReader;
			}
			finally
			{
				lock (connection)
					connection.IsBusy = false;
			}
		}

		/// <summary>
		/// Mutates the definition in place. It validates the table and column names and suffixes
		/// case-insensitive duplicates. For example, columns Id, id and ID become Id, id1 and ID2:
		/// "ID1" collides with the already renamed "id1", so the counter goes on to 2. It also
		/// relaxes nullability on non-key columns.
		/// </summary>
		protected virtual void PrepareSourceObjectForCRUD(ObjectDto sourceObj)
		{
			sourceObj.Name = SqlGenerator.ValidateName(sourceObj.Name);

			if (sourceObj.Columns != null)
			{
				var columns = new List<FieldDto>();
				foreach (var dtoCol in sourceObj.Columns)
				{
					string name = SqlGenerator.ValidateColumnName(dtoCol.Name);

					// foreach duplicate column names (tolower case) we add foo1, foo2, foo3, etc.. name instead of foo in order to avoid case sensetive collisions on mysql

					string orig = name;
					int i = 1;
					while (columns.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
					{
						name = orig + i++;
					}

					dtoCol.Name = name;

					// A non-key column becomes nullable unless its properties contain "unique" set
					// to true. Primary keys keep the nullability they were given.
					if (!dtoCol.PrimaryKey)
					{
						if (dtoCol.Properties == null || !dtoCol.Properties.ContainsKey("unique") || !(bool)dtoCol.Properties["unique"])
							dtoCol.Nullable = true;
					}

					columns.Add(dtoCol);
				}
				sourceObj.Columns = columns.ToArray();
			}
		}

		/// <summary>
		/// A definition without columns is rejected before any DDL runs. The Create entry is logged
		/// only after the DDL succeeds, and any failure is rethrown as a ProviderException that
		/// names the object.
		/// </summary>
		protected async Task CreateTable(InternalConnection connection, ObjectDto sourceDto, bool createForeignKeys, CancellationToken cancellationToken, string trackingKey = null)
		{
			if (!sourceDto.HasColumns)
				throw new ProviderException("There are no columns in '" + sourceDto.Name + "' object definition.");

			try
			{
				await CreateTableInternal(connection, sourceDto, createForeignKeys, cancellationToken, trackingKey).ConfigureAwait(false);
				await LogTableNamingsAction(connection, sourceDto.Name, sourceDto.OriginalName, NamingActions.Create, trackingKey, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				throw new ProviderException("An error occurred while creating object '" + sourceDto.Name + "'. Error: " + e.Message, e);
			}
		}

		/// <summary>
		/// Unlike CreateTable and DropTable, errors from this method are not wrapped.
		/// </summary>
		protected async Task RenameTable(InternalConnection connection, string sourceName, string originalName, string targetName, CancellationToken cancellationToken, string trackingKey = null)
		{
			await RenameTableInternal(connection, sourceName, originalName, targetName, cancellationToken, trackingKey).ConfigureAwait(false);
			await LogTableNamingsAction(connection, targetName, originalName, NamingActions.Rename, trackingKey, cancellationToken).ConfigureAwait(false);
		}

		protected async Task DropTable(InternalConnection connection, ObjectDto sourceDto, CancellationToken cancellationToken, string trackingKey = null)
		{
			try
			{
				await DropTableInternal(connection, sourceDto, cancellationToken, trackingKey);
				await LogTableNamingsAction(connection, sourceDto.Name, sourceDto.OriginalName, NamingActions.Drop, trackingKey, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				throw new ProviderException("An error occurred while dropping table '" + sourceDto.Name + "'. Error: " + e.Message, e);
			}
		}

		/// <summary>
		/// Both names are normalized, so quoted and unquoted forms match, and then compared with
		/// String.Equals, which is ordinal and case-sensitive.
		/// </summary>
		protected virtual bool TableNameEquals(string firstName, string secondName)
		{
			return String.Equals(GetFullTableName(firstName), GetFullTableName(secondName));
		}

		/// <summary>
		/// Strips quoting first, so "[T]" and "T" yield the same valid name as long as Unquote
		/// handles that quoting style.
		/// </summary>
		protected virtual string GetFullTableName(string tableName)
		{
			return SqlGenerator.GetValidTableName(SqlGenerator.Unquote(tableName));
		}

		/// <summary>
		/// Dropping first clears existing copies in child-relation order. Creation then follows
		/// ascending parent-relation count, so a table that references others in the set is created
		/// after them.
		/// </summary>
		protected virtual async Task RecreateTables(InternalConnection connection, ObjectDto[] sources, bool createForeignKeys, string trackingKey, CancellationToken cancellationToken)
		{
			await DropTables(connection, sources, trackingKey, cancellationToken).ConfigureAwait(false);
			var sourcesSorted = OrderByParentDependencies(sources);

			foreach (var source in sourcesSorted)
			{
				await CreateTable(connection, source, createForeignKeys, cancellationToken, trackingKey).ConfigureAwait(false);
			}
		}

		protected async Task DropTables(InternalConnection connection, ObjectDto[] sources, string trackingKey, CancellationToken cancellationToken)
		{
			ObjectDto[] allDbObjects = GetAllObjects(connection, false, true, false);
			var tablesToDelete = new List<ObjectDto>();
			foreach (var source in sources)
			{
				// Without a tracking key this returns the original name itself. The database table
				// is matched by the current name first and by the tracked name second, and sources
				// with no match are skipped.
				string prevTableName = await GetTableNameByOrigin(connection, trackingKey, source.OriginalName, cancellationToken).ConfigureAwait(false);
				var dbTable = allDbObjects.FirstOrDefault(t => TableNameEquals(GetFullTableName(t.Name), source.Name))
					?? allDbObjects.FirstOrDefault(t => TableNameEquals(GetFullTableName(t.Name), prevTableName));
				if (dbTable != null)
				{
					tablesToDelete.Add(dbTable);
				}
			}
			// Counts each table's transitive child relations within the set being dropped. Tables
			// with higher counts are dropped first. For example, if A has child B and B has child
			// C, the counts are 2, 1 and 0, so the order is A, B, C.
			var tablesChilren = tablesToDelete.Select((t) => new { Table = t, AllChildRelations = GetAllChildRelations(t, tablesToDelete).Count }).ToList();
			foreach (var tableChildren in tablesChilren.OrderByDescending(r => r.AllChildRelations).Select(r => r.Table))
			{
				await DropTable(connection, tableChildren, cancellationToken, trackingKey).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Null or single-table input is returned unchanged. Otherwise OrderBy is stable, so tables
		/// with equal parent counts keep their input order.
		/// </summary>
		IEnumerable<ObjectDto> OrderByParentDependencies(IEnumerable<ObjectDto> tables)
		{
			if (tables == null || tables.Count() < 2)
				return tables;
			var tablesParents = tables.Select((t) => new { Table = t, AllParentRelations = GetAllParentRelations(t, tables).Count }).ToList();
			return tablesParents.OrderBy(r => r.AllParentRelations).Select(r => r.Table);
		}

		/// <summary>
		/// Collects parent relations transitively, limited to tables in the set and skipping
		/// self-references. Each recursive call removes the current table from the set, so cycles
		/// end. For A↔B, B's parent A is no longer in the set when B is visited. Relations reached
		/// through different paths can be counted more than once.
		/// </summary>
		List<RelationDto> GetAllParentRelations(ObjectDto table, IEnumerable<ObjectDto> tables)
		{
			var relations = new List<RelationDto>();
			if (table.HasParentRelations)
			{
				foreach (RelationDto relation in table.ParentRelations.Where(r => !TableNameEquals(table.Name, r.RelatedTable)))
				{
					var relatedTable = tables.FirstOrDefault((t) => TableNameEquals(t.Name, relation.RelatedTable));
					if (relatedTable != null && !relations.Any(r => TableNameEquals(r.RelatedTable, relation.RelatedTable)))
					{
						relations.Add(relation);
						if (relatedTable.HasParentRelations)
						{
							relations.AddRange(GetAllParentRelations(relatedTable, tables.Where(t => !ReferenceEquals(t, table))));
						}
					}
				}
			}
			return relations;
		}

		/// <summary>
		/// Mirror of GetAllParentRelations over child relations, with the same rules: it stays
		/// inside the set, skips self-references and excludes the current table from the recursive
		/// call.
		/// </summary>
		List<RelationDto> GetAllChildRelations(ObjectDto table, IEnumerable<ObjectDto> tables)
		{
			var relations = new List<RelationDto>();
			if (table.HasChildRelations)
			{
				foreach (RelationDto relation in table.ChildRelations.Where(r => !TableNameEquals(table.Name, r.RelatedTable)))
				{
					var relatedTable = tables.FirstOrDefault((t) => TableNameEquals(t.Name, relation.RelatedTable));
					if (relatedTable != null && !relations.Any(r => TableNameEquals(r.RelatedTable, relation.RelatedTable)))
					{
						relations.Add(relation);
						if (relatedTable.HasChildRelations)
						{
							relations.AddRange(GetAllChildRelations(relatedTable, tables.Where(t => !ReferenceEquals(t, table))));
						}
					}
				}
			}
			return relations;
		}

		/// <summary>
		/// Success starts as true, so a failing check has to set it to false explicitly. Message is
		/// only joined into error text when Success is false.
		/// </summary>
		public class CheckResult
		{
			public CheckResult()
			{
				this.Success = true;
			}

			public bool Success { get; set; }
			public string Message { get; set; }
		}

		/// <summary>
		/// Pairs a source column with a database column that differs from it. CanСhange records
		/// whether CompareFields returned 1.
		/// </summary>
		protected internal class FieldsDiffDto
		{
			public FieldDto Source { get; set; }
			public FieldDto Dest { get; set; }
			public bool CanСhange { get; set; }
		}

		/// <summary>
		/// Pairs columns by exact, case-sensitive name. Columns present on only one side are
		/// ignored. The base CompareFields returns only 0 or -1, so CanСhange is true only with an
		/// override that returns 1.
		/// </summary>
		List<FieldsDiffDto> CompareColumns(ObjectDto source, ObjectDto dest)
		{
			var columnsNotEqual = new List<FieldsDiffDto>();
			foreach (var destColumn in dest.Columns)
			{
				var srcColumn = source.Columns.FirstOrDefault(c => c.Name.Equals(destColumn.Name));
				if (srcColumn != null)
				{
					int compareResult = CompareFields(srcColumn, destColumn);
					if (compareResult != 0)
					{
						columnsNotEqual.Add(new FieldsDiffDto
						{
							Source = srcColumn,
							Dest = destColumn,
							CanСhange = compareResult == 1
						});
					}
				}
			}
			return columnsNotEqual;
		}
		/// <summary>
		/// Returns 0 when the columns match and -1 otherwise. Name, key flag and nullability must
		/// match before the type is compared. Numeric and date types compare by mapped DbType, Time
		/// and offset types by precision and scale, and string-like types by length, where lengths
		/// 0 and 255 count as equal. For example, String(0) vs String(255) gives 0, while
		/// String(100) vs String(255) gives -1.
		/// </summary>
		protected virtual int CompareFields(FieldDto presentField, FieldDto destField)
		{
			bool result = string.Equals(presentField.Name, destField.Name) &&
					presentField.PrimaryKey == destField.PrimaryKey &&
					presentField.Nullable == destField.Nullable;
			if (result)
			{
				switch (presentField.DataType)
				{
					case ProviderDataType.Int16:
					case ProviderDataType.Int64:
					case ProviderDataType.Boolean:
					case ProviderDataType.Currency:
					case ProviderDataType.Double:
					case ProviderDataType.Decimal:
					case ProviderDataType.DateTime:
						result = ProviderDataTypeUtils.ProviderDataTypeToDbType(presentField.DataType) ==
							 ProviderDataTypeUtils.ProviderDataTypeToDbType(destField.DataType);
						break;
					case ProviderDataType.Time:
					case ProviderDataType.DateTimeOffset:
						result = presentField.DataType == destField.DataType &&
							 presentField.Precision == destField.Precision &&
							 presentField.Scale == destField.Scale;
						break;
					case ProviderDataType.AnsiString:
					case ProviderDataType.String:
					case ProviderDataType.AnsiStringFixedLength:
					case ProviderDataType.Guid:
					case ProviderDataType.Binary:
						result = presentField.DataType == destField.DataType &&
							(presentField.Length == destField.Length ||
							(presentField.Length == 0 && destField.Length == 255) ||
							(presentField.Length == 255 && destField.Length == 0));
						break;
					default:
						result = presentField.DataType == destField.DataType;
						break;
				}
			}
			if (!result)
				return -1;
			return 0;
		}
		/// <summary>
		/// The base implementation throws. Providers that support column changes override this
		/// method and DropColumn and ModifyColumn.
		/// </summary>
		protected virtual Task AddColumn(InternalConnection connection, string tableName, FieldDto field, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected virtual Task DropColumn(InternalConnection connection, string tableName, FieldDto field, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected virtual Task ModifyColumn(InternalConnection connection, string tableName, FieldDto field, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// With a key, it looks up the newest tracked name for the source's origin. If that name
		/// differs from source.Name and the old table is gone while the new one exists, only a
		/// Rename entry is logged. If neither exists, nothing happens and the caller creates the
		/// table. If the old table exists, the new name must be free; the table is renamed and the
		/// snapshot entry updated. For example, Orders_v1 tracked and Orders_v2 requested, with
		/// only Orders_v1 present, leads to a rename.
		/// </summary>
		protected async Task CheckTrackingTable(string trackingKey, ObjectDto source, ObjectDto[] allDbTables, string tableName, InternalConnection connection, CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(trackingKey))
				return;

			string prevTableName = await GetTableNameByOrigin(connection, trackingKey, source.OriginalName, cancellationToken).ConfigureAwait(false);

			// is current table was renamed - migrate data
			if (!this.TableNameEquals(prevTableName, source.Name))
			{
				bool allowRename = false;

				if (!allDbTables.Any(t => TableNameEquals(prevTableName, t.Name)))
				{
					if (allDbTables.Any(t => TableNameEquals(source.Name, t.Name)))
					{
						allowRename = true;
					}
					else
					{
						return;
					}
				}

				// is current table exists?
				if (allowRename)
				{
					await LogTableNamingsAction(connection, source.Name, source.OriginalName, NamingActions.Rename, trackingKey, cancellationToken).ConfigureAwait(false);
				}
				else
				{
					if (allDbTables.Any(t => TableNameEquals(source.Name, t.Name)))
						throw new ProviderException($"Object '{source.Name}' already exist.");

					// do migration
					await RenameTable(connection, prevTableName, source.OriginalName, source.Name, cancellationToken, trackingKey).ConfigureAwait(false);

					// Updating the caller's snapshot lets its existence check right after this
					// call see the renamed table.
					var existingTable = allDbTables.FirstOrDefault(t => TableNameEquals(prevTableName, t.Name));
					if (existingTable != null)
						existingTable.Name = tableName;
				}
			}
		}

		/// <summary>
		/// Stored as int in the Action column (Create=0, Drop=1, Rename=2, Alter=3), so reordering
		/// the members changes the meaning of existing rows.
		/// </summary>
		private enum NamingActions
		{
			Create,
			Drop,
			Rename,
			Alter
		}

		protected virtual string ObjectsNamingTable { get { return "__obreza_objects"; } }

		/// <summary>
		/// Creates the six-column naming table when the snapshot lacks it. It is created without a
		/// tracking key, so its own creation is not logged, and a failure to create it is ignored.
		/// </summary>
		private async Task CheckNamingTableExists(InternalConnection connection, ObjectDto[] allDbTables, CancellationToken cancellationToken)
		{
			// does naming table exists?
			if (allDbTables.Any(t => TableNameEquals(ObjectsNamingTable, t.Name)))
				return;

			try
			{
				var source = new ObjectDto
				{
					Name = ObjectsNamingTable,
					Columns = new FieldDto[]
					{
						new FieldDto()
						{
							// aKey holds the tracking key, Name holds the normalized table name,
							// Origin holds the original name, Action holds a NamingActions value
							// and Date holds a UTC timestamp used to find the newest entry.
							Name = "aKey",
							DataType = ProviderDataType.String,
							Length = 255
						},
						new FieldDto()
						{
							Name = "Name",
							DataType = ProviderDataType.String,
							Length = 255
						},
						new FieldDto()
						{
							Name = "Origin",
							DataType = ProviderDataType.String,
							Length = 255
						},
						new FieldDto()
						{
							Name = "Action",
							DataType = ProviderDataType.Int32
						},
						new FieldDto()
						{
							Name = "Description",
							DataType = ProviderDataType.String,
							Nullable = true,
							Length = 255
						},
						new FieldDto()
						{
							Name = "Date",
							DataType = ProviderDataType.DateTime,
							Nullable = true
						}
					}
				};

				// create naming table
				await CreateTable(connection, source, false, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception)
			{
				// it seems to be created by another thread
			}
		}

		/// <summary>
		/// Does nothing without a tracking key. Any insert error is swallowed, so a logging failure
		/// never fails the DDL that preceded it. Name is normalized and Origin is stored as given.
		/// </summary>
		private async Task LogTableNamingsAction(InternalConnection connection, string tableName, string originalName, NamingActions action, string trackingKey, CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(trackingKey))
				return;

			try
			{
				await ExecuteSingleRowInsert(connection, ObjectsNamingTable, null, new DictionaryObjectReader(new Dictionary<object, object>
				{
					{ "aKey", trackingKey },
					{ "Name", GetFullTableName(tableName) },
					{ "Origin", originalName },
					{ "Action", (int)action },
					{ "Description", null },
					{ "Date", DateTime.UtcNow }
				}), cancellationToken).ConfigureAwait(false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Queries the naming table for the newest row, by Date descending with limit 1, whose aKey
		/// and Origin match, and returns its Name whatever its Action, even Drop. It falls back to
		/// originName without a key, with no rows, with a null Name, or on any error.
		/// </summary>
		private async Task<string> GetTableNameByOrigin(InternalConnection connection, string trackingKey, string originName, CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(trackingKey))
				return originName;

			try
			{
				string tableName = GetFullTableName(ObjectsNamingTable);
				var sourceModel = new QueryModelDto
				{
					Columns = new ResultColumnDto[]
						{
							new ResultColumnDto()
							{
								Expression = new ColumnRefDto()
								{
									Column = "Name",
									Source = tableName,
									DataType = ProviderDataType.String
								}
							},
							new ResultColumnDto()
							{
								Expression = new ColumnRefDto()
								{
									Column = "Date",
									Source = tableName,
									DataType = ProviderDataType.DateTime
								}
							},
							new ResultColumnDto()
							{
								Expression = new ColumnRefDto()
								{
									Column = "Action",
									Source = tableName,
									DataType = ProviderDataType.Int32
								}
							}
						},

					Filter = new FilterGroupDto()
					{
						Operator = GroupOperator.And,
						Items = new List<FilterDto>()
							{
								new FieldConditionDto
								{
									Operator = ConditionOperator.Equal,
									Expression = new ColumnRefDto()
									{
										Column = "aKey",
										Source = tableName,
										DataType = ProviderDataType.String
									},
									Arguments = new List<ExpressionDto>
									{
										new ConstantDto()
										{
											Value = trackingKey
										}
									}
								},
								new FieldConditionDto
								{
									Operator = ConditionOperator.Equal,
									Expression = new ColumnRefDto()
									{
										Column = "Origin",
										Source = tableName,
										DataType = ProviderDataType.String
									},
									Arguments = new List<ExpressionDto>
									{
										new ConstantDto()
										{
											Value = originName
										}
									}
								}
							}
					},

					OrderBy = new OrderByColumn[]
						{
							new OrderByColumn()
							{
								Descending = true,
								Expression = new ColumnRefDto() { Source = tableName, Column = "Date", DataType = ProviderDataType.DateTime }
							}
						},

					Limit = 1,
				};

				// The result is expected to be a dictionary whose first value is a list of row
				// dictionaries. Any other shape falls through to the originName fallback.
				Dictionary<object, object> object1 = await (await ExecuteQuery(connection, sourceModel, null, new ObjectReaderProperties(), cancellationToken, ProviderActionBehaviour.None, BypassCache, false).ConfigureAwait(false)).ToDictionaryAsync().ConfigureAwait(false);
				if (object1 != null && object1.First().Value is List<object> values && values.Any())
				{
					if ((values.First() is Dictionary<object, object> row))
					{
						return (row["Name"] as string) ?? originName;
					}
				}
			}
			catch (Exception)
			{
			}

			return originName;
		}
	}
}
