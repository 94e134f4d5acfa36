/*
 * Plugs PostgreSQL into the shared database ADO.NET provider by overriding the base class's hooks.
 * Each hook supplies one part: the connection provider, the SQL generator, the script component
 * and a description of the data source. The SQL generator is a shared singleton, so every instance
 * of this provider builds statements the same way.
 */
using System.Collections.Generic;
using System.Data.Common;
using Devart.Common;
using Devart.Data.PostgreSql;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
	/// <summary>
	/// A provider to work with PostgreSQL.
	/// </summary>
	public class PgSqlProvider : DevartDatabaseAdoNetProvider
	{
		/// <summary>
		/// Takes its value from the connection provider's type constant, so the provider and the
		/// connection provider go by the same name.
		/// </summary>
		public const string TypeName = PgSqlConnectionProvider.ConnectionType;

		public PgSqlProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		protected override AdoNetConnectionProvider GetConnectionProvider()
		{
			return new PgSqlConnectionProvider();
		}

		protected override ISQLGenerator GetSqlGenerator()
		{
			return PgSqlSQLGenerator.Instance;
		}

		protected override DbScript CreateScriptComponent()
		{
			return new PgSqlScript();
		}

		/// <summary>
		/// The connection must be a PgSqlConnection, because the cast that reads the current schema
		/// throws InvalidCastException for any other DbConnection. The description is built anew on
		/// each call, taking the catalog from the open connection. The parameter prefix is read
		/// from the same generator singleton that GetSqlGenerator returns, so the description and
		/// the generated statements agree.
		/// </summary>
		protected override SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection)
		{
			return new SqlProviderDataSourceDescriptionDto
			{
				CurrentCatalog = connection.Database,
				SchemaUsage = true,
				CurrentSchema = ((PgSqlConnection)connection).Schema,
				SchemaTerm = "schema",
				SpecialCharacters = "$",
				IdentifierCase = "Lower",
				MaxSchemaNameLength = 63,
				MaxTableNameLength = 63,
				MaxColumnNameLength = 63,
				MaxProcedureNameLength = 63,
				MaxVarcharSize = 10485760,
				MaxWVarcharSize = 10485760,
				MaxVarbinarySize = int.MaxValue,
				MaxLongVarcharSize = int.MaxValue,
				MaxWLongVarcharSize = int.MaxValue,
				MaxLongVarbinarySize = int.MaxValue,
				MaxColumnsInTable = 1600,
				JoinCapabilities = JoinOperation.InnerJoin | JoinOperation.LeftOuterJoin | JoinOperation.RightOuterJoin | JoinOperation.FullOuterJoin,
				NullCollation = "High",
				IdentifierQuoteChar = "\"",
				ParameterPrefix = PgSqlSQLGenerator.Instance.ParameterPrefix
			};
		}
	}
}
