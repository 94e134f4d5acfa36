using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Common;
using Devart.Data.SQLite;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;
using AdoNetConnectionProvider = Devart.Obreza.ConnectionProviders.AdoNet.AdoNetConnectionProvider;

// ReSharper disable once CheckNamespace
namespace Devart.Obreza.Providers.AdoNet.Databases
{
	//---------------------------------------------------------------------

	/// <summary>
	/// A custom provider to work with SQLite.
	/// </summary>
	public class SQLiteProvider : DevartDatabaseAdoNetProvider
	{
		public const string TypeName = SQLiteConnectionProvider.ConnectionType;

		//---------------------------------------------------------------------
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SQLiteProvider"/> class.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		public SQLiteProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}
		#endregion

		//---------------------------------------------------------------------

		#region ConnectionProviderPart

		/// <summary>
		/// Gets the filter condition.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="value">The value.</param>
		/// <param name="caseInsensitive">if set to <c>true</c> [case insensitive].</param>
		/// <returns></returns>
		protected override string GetFilterCondition(string columnName, string parameterName, object value, bool caseInsensitive = false)
		{
			if (value == null || value is DBNull)
				return string.Format("({1} IS NULL AND {0} IS NULL)", SqlGenerator.Quote(columnName), parameterName);

			if (caseInsensitive)
				return string.Format("(LOWER({0}) = LOWER({1}))", SqlGenerator.Quote(columnName), parameterName);
			else
				return string.Format("({0} = {1})", SqlGenerator.Quote(columnName), parameterName);
		}

		/// <summary>
		/// Gets the connection provider.
		/// </summary>
		/// <returns></returns>
		protected override AdoNetConnectionProvider GetConnectionProvider()
		{
			return new SQLiteConnectionProvider();
		}

		/// <summary>
		/// Gets the SQL generator.
		/// </summary>
		/// <returns></returns>
		protected override Obreza.ConnectionProviders.AdoNet.ISQLGenerator GetSqlGenerator()
		{
			return SQLiteSQLGenerator.Instance;
		}
		#endregion

		//---------------------------------------------------------------------

		#region Script

		/// <summary>
		/// Creates the script component.
		/// </summary>
		/// <returns></returns>
		protected override DbScript CreateScriptComponent()
		{
			return new SQLiteScript();
		}
		#endregion

		protected override async Task<IObjectReader> ExecuteCommandText(InternalConnection connection, string commandText, IObjectReader parameters,
			CancellationToken cancellationToken, ObjectReaderProperties properties, ProviderActionBehaviour actionBehaviour, bool disposeProvider, bool bulkQuery = false)
		{
			using (var tran = actionBehaviour == ProviderActionBehaviour.ReadInTransaction ? connection.Connection.BeginTransaction(): null)
			{
				var result = await base.ExecuteCommandText(connection, commandText, parameters, cancellationToken, properties, actionBehaviour, disposeProvider, bulkQuery).ConfigureAwait(false);
				tran?.Rollback();
				return result;
			}
		}
		

		protected override async Task<IObjectReader> ExecuteBatchInsert(InternalConnection connection, string table, string[] returning, string jobId,
			string batchId, IObjectReader parameters)
		{
			IDbTransaction transaction = null;
			try
			{
				if (returning != null && returning.Length != 0)
				{
					transaction = connection.Connection.BeginTransaction();
					var r = await SimpleExecuteBatchInsert(connection, table, returning, parameters).ConfigureAwait(false);
					transaction.Commit();
					return r;
				}

				var inserted = 0;
				using (var loader = CreateBatchInsertLoader(connection.Connection))
				{
					try
					{
						loader.TableName = SqlGenerator.GetValidTableName(table);
						loader.Open();

						var arrayReader = new ArrayReader(parameters);
						while (await arrayReader.MoveNext(default(CancellationToken)))
						{
							var curObject = arrayReader.Current;
							while (await curObject.ReadAsync(default(CancellationToken)))
							{
								while ((curObject.Token == ObjectReaderToken.BeginObject || curObject.Token == ObjectReaderToken.BeginArray) && curObject.Depth > 1)
								{
									loader.SetValue(SqlGenerator.ValidateName(curObject.GetName()), curObject.ToJsonString(false, false, null));
								}

								switch (curObject.Token)
								{
									case ObjectReaderToken.EndObject:
										if (curObject.Depth == 0)
										{
											inserted++;
											loader.NextRow();
										}

										break;
									case ObjectReaderToken.Value:
									case ObjectReaderToken.Null:
										var valueName = SqlGenerator.ValidateName(curObject.GetName());

										if (curObject.Token != ObjectReaderToken.Null)
										{
											loader.SetValue(valueName, curObject.GetValue());
										}
										else
										{
											loader.SetNull(valueName);
										}

										break;
								}
							}
						}
						loader.Close(true);
					}
					catch
					{
						loader.Close(false);
						throw;
					}
				}

				var reader = new DictionaryObjectReader(Enumerable.Range(0, inserted).Select(x => new Dictionary<object, object>()).ToList())
				{
					Schema = new ObjectReaderSchema()
				};
				reader.Schema.Add("newId", ObjectReaderFieldType.Int);
				return reader;
			}
			finally
			{
				try
				{
					transaction?.Dispose();
				}
				catch
				{
				}

				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		#region SchemaProviderPart>

		protected override SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection)
		{
			return new SqlProviderDataSourceDescriptionDto
			{
				CurrentCatalog = "",
				SchemaUsage = false,
				CurrentSchema = null,
				SchemaTerm = null,
				SpecialCharacters = "*",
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
				JoinCapabilities = JoinOperation.InnerJoin | JoinOperation.LeftOuterJoin | JoinOperation.RightOuterJoin,
				NullCollation = "None",
				IdentifierQuoteChar = "\"",
				ParameterPrefix = "@"
			};
		}
		#endregion
	}

	public class SqlServerGetNewAction : IActionBase
	{
		/// <summary>
		/// Gets or sets Source Table.
		/// </summary>
		/// <value>
		/// Source Table.
		/// </value>
		[RefreshParameters]
		[SubType("object:createable")]
		[Property("table")]
		[RefreshSchema]
		[Required(true)]
		public string Table { get; set; }

		/// <summary>
		/// Gets or sets Unique Object Column.
		/// </summary>
		/// <value>
		/// Unique Object Column.
		/// </value>
		[Required(true)]
		[ClearOn("Table")]
		[Display("Unique Key")]
		public string UniqueKey { get; set; }

		/// <summary>
		/// Gets or sets Skip Columns.
		/// </summary>
		/// <value>
		/// Skip Columns.
		/// </value>
		public string[] Columns { get; set; }
	}

	public class SqlServerGetNewAndChangedAction : IActionBase
	{
		/// <summary>
		/// Gets or sets Source Table.
		/// </summary>
		/// <value>
		/// Source Table.
		/// </value>
		[Property("table")]
		[RefreshSchema]
		[RefreshParameters]
		[SubType("object:createable")]
		[Required(true)]
		public string Table { get; set; }

		/// <summary>
		/// Gets or sets Unique Object Column.
		/// </summary>
		/// <value>
		/// Unique Object Column.
		/// </value>
		[ClearOn("Table")]
		[Required(true)]
		[Display("Unique Key")]
		public string UniqueKey { get; set; }

		/// <summary>
		/// Gets or sets Sort Column.
		/// </summary>
		/// <value>
		/// Sort Column.
		/// </value>
		[Display("Sort Column")]
		[Required(true)]
		[ClearOn("Table")]
		public string SortColumn { get; set; }

		/// <summary>
		/// Gets or sets Skip Columns.
		/// </summary>
		/// <value>
		/// Skip Columns.
		/// </value>
		public string[] Columns { get; set; }
	}


	[TriggerInfo("New Record", "GetNewSimple", ProviderTriggerType.New)]
	public class SqlServerNewRecordTrigger : NewRecordTrigger
	{
		/// <summary>
		/// Gets or sets Unique Object Column.
		/// </summary>
		/// <value>
		/// Unique Object Column.
		/// </value>
		[OrderNumber(2)]
		[TriggerParameter("uniqueKey", ProviderTriggerParameterType.Constant, null)]
		[Required(true)]
		[ClearOn("Table")]
		[SubType("object-column")]
		[Display("Unique Key")]
		public string UniqueKey { get; set; }
	}

	[TriggerInfo("New/Updated Record", "GetNewAndChangedSimple", ProviderTriggerType.New)]
	public class SqlServerNewUpdatedRecordTrigger : NewUpdatedRecordTrigger
	{
		/// <summary>
		/// Gets or sets Unique Object Column.
		/// </summary>
		/// <value>
		/// Unique Object Column.
		/// </value>
		[Required(true)]
		[SubType("object-column")]
		[ClearOn("Table")]
		[TriggerParameter("uniqueKey", ProviderTriggerParameterType.Constant, null)]
		[OrderNumber(2)]
		[Display("Unique Key")]
		public string UniqueKey { get; set; }

		/// <summary>
		/// Gets or sets Sort Column.
		/// </summary>
		/// <value>
		/// Sort Column.
		/// </value>
		[OrderNumber(3)]
		[TriggerParameter("sortColumn", ProviderTriggerParameterType.Constant, null)]
		[SubType("object-column")]
		[ClearOn("Table")]
		[Display("Sort Column")]
		[Required(true)]
		public string SortColumn { get; set; }
	}
}
