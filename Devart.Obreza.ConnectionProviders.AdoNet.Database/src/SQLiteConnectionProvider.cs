/*
 * Connects the data layer to SQLite through the SQLite ADO.NET provider classes. It builds a
 * connection string from a PropertiesDto, opens and pings connections, and reads table metadata.
 * Column types are read from GetSchema rows, looked up in the case-insensitive DataTypeMap by
 * MapDataType, and then adjusted by the shared CorrectSSISFacets step. Relations are read either
 * from GetSchema collections or, in the child direction, by running formatted commands for each
 * table and matching their rows against the requested table. The static map is filled once in the
 * static constructor and only read afterwards, by every instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Devart.Common;
using Devart.Data.SQLite;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	public class SQLiteConnectionProvider : DatabaseConnectionProvider
	{
		/// <summary>
		/// Keys compare ignoring case, and several type names map to the same ProviderDataType. A
		/// name that is not in the map falls back to String in MapDataType.
		/// </summary>
		private static Dictionary<string, ProviderDataType> DataTypeMap;

		public const string ConnectionType = "SQLite";

		static SQLiteConnectionProvider()
		{
			// Every key must be distinct ignoring case, because a duplicate makes Add throw, and
			// an exception here fails the type's static initialization.
			DataTypeMap = new Dictionary<string, ProviderDataType>(StringComparer.OrdinalIgnoreCase)
								{
									{global::f.bw(1819915733), ProviderDataType.TinyInt},
									{global::f.bw(1819915696), ProviderDataType.SmallInt},
									{global::f.bw(1819929325), ProviderDataType.SmallInt},
									{global::f.bw(1819917199), ProviderDataType.SmallInt},
									{global::f.bw(1819915673), ProviderDataType.Integer},
									{global::f.bw(1819929329), ProviderDataType.Integer},
									{global::f.bw(1819911267), ProviderDataType.Integer},
									{global::f.bw(1819913006), ProviderDataType.BigInt},
									{global::f.bw(1819929285), ProviderDataType.BigInt},
									{global::f.bw(1819915900), ProviderDataType.BigInt},
									{global::f.bw(1819911246), ProviderDataType.BigInt},
									{global::f.bw(1819915865), ProviderDataType.Double},
									{global::f.bw(1819915821), ProviderDataType.Double},
									{global::f.bw(1819911221), ProviderDataType.Single},
									{global::f.bw(1819911230), ProviderDataType.Single},
									{global::f.bw(1819911181), ProviderDataType.Decimal},
									{global::f.bw(1819915824), ProviderDataType.Decimal},
									{global::f.bw(1819911187), ProviderDataType.Decimal},
									{global::f.bw(1819929289), ProviderDataType.Decimal},
									{global::f.bw(1819917073), ProviderDataType.Binary},
									{global::f.bw(1819915996), ProviderDataType.Binary},
									{global::f.bw(1819911333), ProviderDataType.Binary},
									{global::f.bw(1819917068), ProviderDataType.String},
									{global::f.bw(1819915782), ProviderDataType.String},
									{global::f.bw(1819913205), ProviderDataType.String},
									{global::f.bw(1819912963), ProviderDataType.String},
									{global::f.bw(1819915979), ProviderDataType.WideString},
									{global::f.bw(1819929029), ProviderDataType.WideString},
									{global::f.bw(1819913166), ProviderDataType.WideString},
									{global::f.bw(1819927751), ProviderDataType.Guid},
									{global::f.bw(1819929033), ProviderDataType.Guid},
									{global::f.bw(1819915803), ProviderDataType.Time},
									{global::f.bw(1819916029), ProviderDataType.Date},
									{global::f.bw(1819911419), ProviderDataType.DateTime},
									{global::f.bw(1819916012), ProviderDataType.DateTime},
									{global::f.bw(1819929310), ProviderDataType.String},
									{global::f.bw(1819915796), ProviderDataType.Boolean},
									{global::f.bw(1819912976), ProviderDataType.Boolean},
									{global::f.bw(1819929021), ProviderDataType.Text},
									{global::f.bw(1819915974), ProviderDataType.Text}
								};
		}

		public SQLiteConnectionProvider()
		{
		}

		public override ISQLGenerator SqlGenerator
		{
			get { return SQLiteSQLGenerator.Instance; }
		}

		/// <summary>
		/// Gets the type of the provider.
		/// </summary>
		/// <value>The type of the provider.</value>
		public override AdoNetProvider ProviderType
		{
			get
			{
				return AdoNetProvider.DBAdoNetSQLite;
			}
		}

		public override DbProviderFactory ProviderFactory
		{
			get { return SQLiteProviderFactory.Instance; }
		}

		/// <summary>
		/// Each setting is read from the PropertiesDto with its own default, so an empty
		/// PropertiesDto still yields a usable string with pooling, BinaryGUID and the
		/// initialization command left off.
		/// </summary>
		public override string GetConnectionString(PropertiesDto connection)
		{
			var sb = new SQLiteConnectionStringBuilder();

			string file;
			// DataSource is set only when the value exists and is non-empty; otherwise the builder
			// keeps its default.
			if (connection.TryGet(global::f.bw(1819915937), out file) && !string.IsNullOrEmpty(file))
			{
				sb.DataSource = file;
			}

			bool publicModeCreate = connection.GetOrDefault(global::f.bw(1819929269), false);

			if (publicModeCreate)
			{
				// Journaling is turned off only when this flag is true; otherwise the provider
				// default applies.
				sb.JournalMode = JournalMode.Off;
			}
			// Always false, so opening does not fail when the database file does not exist.
			sb.FailIfMissing = false;
			sb.BinaryGUID = connection.GetOrDefault(global::f.bw(1819929216), false);
			sb.Pooling = connection.GetOrDefault(global::f.bw(1819929235), false);
			sb.MinPoolSize = connection.GetOrDefault(global::f.bw(1819929441), 0);
			string password;
			// A successful TryGet turns encryption on even when the stored password is empty,
			// because only presence is checked.
			if (connection.TryGet(global::f.bw(1819916105), out password))
			{
				sb.Encryption = EncryptionMode.SQLEncryption;
				sb.Password = password;
			}
			if (connection.GetOrDefault(global::f.bw(1819914534), false))
			{
				// The SQL comes from SqlGenerator.GetTrackingSql_Disable and is set as the
				// connection's initialization command.
				sb.InitializationCommand = SqlGenerator.GetTrackingSql_Disable();
			}
			string attach;
			if (connection.TryGet(global::f.bw(1819929459), out attach))
			{
				sb.Attach = attach;
			}
			return sb.ConnectionString;
		}

		/// <summary>
		/// Casts to SQLiteConnection, so any other connection type throws InvalidCastException. It
		/// returns true only when the command runs without throwing; failures surface as
		/// exceptions, not as false.
		/// </summary>
		public override bool Ping(DbConnection connection)
		{
			using (SQLiteCommand cmd = ((SQLiteConnection)connection).CreateCommand())
			{
				cmd.CommandText = global::f.bw(1819929414);
				cmd.ExecuteNonQuery();
			}
			return true;
		}

		/// <summary>
		/// The caller owns the returned open connection.
		/// </summary>
		public override DbConnection OpenConnection(PropertiesDto connection)
		{
			var conn = new SQLiteConnection(GetConnectionString(connection));
			try
			{
				conn.Open();
			}
			catch (Exception ex)
			{
				// On a failed Open the connection is disposed before the error is wrapped in
				// ProviderException, which keeps the original as its inner exception.
				conn.Dispose();
				throw new ProviderException(ex.Message, ex);
			}
			return conn;
		}

		public override bool IsConnectionLostError(Exception e)
		{
			// Only e itself and one level of InnerException are inspected.
			var sciEx = e is SQLiteException ? ((SQLiteException)e) : e.InnerException as SQLiteException;

			// A Corrupt error code is treated as a lost connection; every other case defers to the
			// base class.
			if (sciEx != null && sciEx.ErrorCode == SQLiteErrorCode.Corrupt)
				return true;
			return base.IsConnectionLostError(e);
		}

		/// <summary>
		/// The collection name is lowercased and compared with three fixed names, each with its own
		/// restriction array. Any other collection returns null.
		/// </summary>
		protected override string[] GetRestriction(string collName, string schema, string objectName, DbConnection conn)
		{
			if (collName.ToLower() == global::f.bw(1819915500))
			{
				return new string[] { null, null, global::f.bw(1819915759) };
			}
			if (collName.ToLower() == global::f.bw(1819915507))
			{
				return new string[0];
			}
			if (collName.ToLower() == global::f.bw(1819914822))
			{
				return new [] { conn.Database, objectName };
			}
			return null;
		}

		protected override FieldDto[] GetColumns(DbConnection connection, string objectName)
		{
			FieldDto field;
			string dataType;
			int length;
			string schema;
			string tableName;
			// If Split fails, the whole objectName is used as the table name.
			if (!((SQLGenerator)SqlGenerator).Split(objectName, false, out schema, out tableName))
			{
				tableName = objectName;
			}
			var fields = new List<FieldDto>();
			var schemaTable = connection.GetSchema(global::f.bw(1819929431), new[] { schema, tableName });
			foreach (DataRow row in schemaTable.Rows)
			{
				field = new FieldDto();
				field.Name = (string)row[global::f.bw(1819915418)];
				// A DBNull nullability value counts as nullable, while a DBNull key flag counts as
				// not a primary key.
				field.Nullable = row[global::f.bw(1819914865)] == DBNull.Value || (bool)row[global::f.bw(1819914865)];
				field.Required = !field.Nullable;
				field.PrimaryKey = row[global::f.bw(1819929381)] != DBNull.Value && ((bool)row[global::f.bw(1819929381)]);
				field.Properties = new PropertiesDto();
				dataType = (string)row[global::f.bw(1819918065)];
				// -1 marks a facet that is missing from the schema row.
				int typeLength = row[global::f.bw(1819929396)] == DBNull.Value ? -1 : (int)row[global::f.bw(1819929396)];
				length = row[global::f.bw(1819929355)] == DBNull.Value ? -1 : (int)row[global::f.bw(1819929355)];
				int scale = row[global::f.bw(1819929568)] == DBNull.Value ? -1 : (int)row[global::f.bw(1819929568)];
				// The two names compared here are also Decimal keys in DataTypeMap. When no
				// positive precision is reported, precision is forced to 38 and scale to -1
				// instead of going through MapDataType.
				if ((dataType.ToLower() == global::f.bw(1819911181) || dataType.ToLower() == global::f.bw(1819915824)) && length <= 0)
				{
					length = 38;
					scale = -1;
					field.DataType = ProviderDataType.Decimal;
				}
				else
				{
					field.DataType = this.MapDataType(dataType, ref typeLength, ref length, ref scale);
				}
				// mutual for all providers:
				field.DataType = this.CorrectSSISFacets(field.DataType, ref typeLength, ref length, ref scale);
				// typeLength is stored as Length and the length variable as Precision.
				field.Length = typeLength;
				field.Precision = length;
				field.Scale = scale;
				// The type name is compared ignoring case with one of the BigInt keys of
				// DataTypeMap. Only the first row of the table-info collection is examined, and a
				// match on its lowercased SQL text makes the column neither createable nor
				// updateable.
				if (field.PrimaryKey && String.Compare(dataType, global::f.bw(1819913006), true) == 0)
				{
					var tableInfo = connection.GetSchema(global::f.bw(1819929597), new[] { schema, tableName });
					if (tableInfo.Rows.Count > 0)
					{
						var tableSql = tableInfo.Rows[0][global::f.bw(1819929536)] as string;
						if (!string.IsNullOrEmpty(tableSql) && tableSql.ToLowerInvariant().Contains(global::f.bw(1819929546)))
						{
							field.Createable = false;
							field.Updateable = false;
						}
					}
				}
				fields.Add(field);
			}
			return fields.ToArray();
		}

		/// <summary>
		/// Takes a type name that is not in the map as String, then applies CorrectSSISFacets,
		/// which may change both the type and the three ref facets.
		/// </summary>
		private ProviderDataType MapDataType(string serverDataType, ref int typeLength, ref int length, ref int scale)
		{
			ProviderDataType result;
			if (!DataTypeMap.TryGetValue(serverDataType, out result))
			{
				result = ProviderDataType.String;
			}
			// mutual for all providers:
			result = CorrectSSISFacets(result, ref typeLength, ref length, ref scale);
			return result;
		}

		/// <summary>
		/// child selects the direction: false lists foreign keys through GetSchema collections, and
		/// true scans every table in the schema for foreign keys that point at tableName.
		/// </summary>
		protected override RelationDto[] GetRelations(DbConnection connection, string objectName, bool child)
		{
			RelationDto relation;
			string schema;
			string tableName;
			if (!((SQLGenerator)SqlGenerator).Split(objectName, false, out schema, out tableName))
			{
				tableName = objectName;
			}
			// An empty or null schema is replaced by a fixed default name before it is used in
			// restrictions and queries.
			if (string.IsNullOrEmpty(schema)) schema = global::f.bw(1819929514);
			var res = new List<RelationDto>();
			if (!child)
			{
				// Each table row returned here produces one RelationDto per foreign-key row
				// fetched for that table.
				var tables = connection.GetSchema(global::f.bw(1819916972), new[] { schema, tableName });
				foreach (DataRow row in tables.Rows)
				{
					string table = (string)row[global::f.bw(1819915418)];
					var fks = connection.GetSchema(global::f.bw(1819916990), new[] { schema, null, table });
					foreach (DataRow fkRow in fks.Rows)
					{
						relation = new RelationDto();
						relation.Name = table;
						relation.Column = (string)fkRow[global::f.bw(1819915418)];
						relation.RelatedTable = SqlGenerator.Quote((string)row[global::f.bw(1819917167)]);
						relation.RelatedColumn = (string)fkRow[global::f.bw(1819929535)];
						relation.Properties = new PropertiesDto();
						relation.Properties.Add(global::f.bw(1819915631), relation.RelatedTable);
						res.Add(relation);
					}
				}
			}
			else
			{
				// Column 2 of each row from this reader is used as the table name in the nested
				// commands.
				using (var cmd = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, global::f.bw(1819929492), SQLiteUtils.QuoteName(schema)), (SQLiteConnection)connection))
				using (var tables = cmd.ExecuteReader())
				{
					while (tables.Read())
					{
						// These commands run while the outer reader is still open on the same
						// connection.
						using (
							var fkCmd =
								new SQLiteCommand(
									string.Format(CultureInfo.InvariantCulture, global::f.bw(1819923540), SQLiteUtils.QuoteName(schema),
												  SQLiteUtils.QuoteName(tables.GetString(2))), (SQLiteConnection)connection))
						using (
							var fks = fkCmd.ExecuteReader(CommandBehavior.SchemaOnly))
						using (
							var fkListCmd =
								new SQLiteCommand(
									string.Format(CultureInfo.InvariantCulture, global::f.bw(1819923496), SQLiteUtils.QuoteName(schema),
												  SQLiteUtils.QuoteName(tables.GetString(2))), (SQLiteConnection)connection))
						using (var fkList = fkListCmd.ExecuteReader())
						{
							while (fkList.Read())
							{
								var referencedTable = SQLiteUtils.UnQuoteName(fkList.GetString(2));
								// The comparison is ordinal and case-sensitive, so a reference
								// that differs from tableName only in case is not matched.
								if (string.Equals(referencedTable, tableName))
								{
									var referencedSchema = SQLiteUtils.UnQuoteName(tables.GetString(2));
									var referencedColumnName = SQLiteUtils.UnQuoteName(fkList.GetString(4));
									string referencedColumn = SQLiteUtils.UnQuoteName(fkList.GetString(3));
									relation = new RelationDto();
									relation.Name = string.Format(CultureInfo.InvariantCulture, global::f.bw(1819923473), referencedSchema, referencedTable, fkList.GetString(0));
									relation.RelatedTable = SqlGenerator.Quote(referencedSchema);
									relation.RelatedColumn = referencedColumn;
									relation.Properties = new PropertiesDto();
									relation.Properties.Add(global::f.bw(1819915631), relation.RelatedTable);
									// When the referenced column name is empty, the column comes
									// from the first row of a key collection. If that collection
									// is empty, Column stays unset.
									if (!string.IsNullOrEmpty(referencedColumnName))
									{
										relation.Column = referencedColumnName;
									}
									else
									{
										// referenced by primary key
										var primaryKey = connection.GetSchema(global::f.bw(1819923692), new[] { schema, tableName });
										if (primaryKey.Rows.Count > 0)
										{
											relation.Column = (string)primaryKey.Rows[0][global::f.bw(1819915418)];
										}
									}
									res.Add(relation);
								}
							}
						}
					}
				}
			}
			return res.ToArray();
		}

		protected override string CreateForeignKeysSql(DbConnection connection, string table, bool child)
		{
			return null;
		}

		protected override Dictionary<int, ProviderDataType> TypeMapping
		{
			get { throw new InvalidOperationException(); }
		}

		/// <summary>
		/// Returns a new loader on every call.
		/// </summary>
		public override DbLoader CreateLoader()
		{
			return new SQLiteLoader();
		}

		/// <summary>
		/// Returns a new script object on every call.
		/// </summary>
		public override DbScript CreateScript()
		{
			return new SQLiteScript();
		}

		/// <summary>
		/// Casts to SQLiteCommand, so other command types throw InvalidCastException.
		/// </summary>
		public override void DeriveParameters(DbCommand command)
		{
			SQLiteCommandBuilder.DeriveParameters((SQLiteCommand)command);
		}

		protected override QueryParameterDto CreateQueryParameter(DbParameter parameter)
		{
			return new QueryParameterDto
			{
				Name = parameter.ParameterName,
				Type = (int)ProviderDataTypeUtils.DbTypeToProviderDataType(parameter.DbType)
			};
		}

		/// <summary>
		/// A null or DBNull size, precision or scale becomes 0, and precision and scale are unboxed
		/// as short. The values then pass to MapDataType in order, so length fills its typeLength
		/// slot and precision fills its length slot.
		/// </summary>
		public override ProviderDataType GetPrividerType(DataRow schema, ref int length, ref int precision, ref int scale)
		{
			string providerDataType = (schema[global::f.bw(1819923705)] as string ?? String.Empty).ToLower();
			var res = schema[SchemaTableColumn.ColumnSize];
			length = res == DBNull.Value || res == null ? 0 : (int)res;
			res = schema[SchemaTableColumn.NumericPrecision];
			precision = (res != DBNull.Value && res != null) ? (short)res : 0;
			res = schema[SchemaTableColumn.NumericScale];
			scale = (res != DBNull.Value && res != null) ? (short)res : 0;
			return MapDataType(providerDataType, ref length, ref precision, ref scale);
		}
	}
}
