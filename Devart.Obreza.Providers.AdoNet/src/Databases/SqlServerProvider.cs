/*
 * Plugs SQL Server into the shared database ADO.NET provider by overriding the base class's hooks
 * for the connection provider, SQL generator, script component and data source description. The
 * PostgreSQL provider returns a fixed generator instance. Here the generator is whatever the
 * current ConnectionProvider exposes.
 */
using System.Collections.Generic;
using System.Data.Common;
using Devart.Common;
using Devart.Data.SqlServer;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
	/// <summary>
	/// A provider to work with SQL Server.
	/// </summary>
	public class SqlServerProvider : DevartDatabaseAdoNetProvider
	{
		public const string TypeName = SqlServerConnectionProvider.ConnectionType;

		public SqlServerProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		protected override AdoNetConnectionProvider GetConnectionProvider()
		{
			return new SqlServerConnectionProvider();
		}

		/// <summary>
		/// Returns the generator of the current ConnectionProvider rather than a fixed instance.
		/// </summary>
		protected override ISQLGenerator GetSqlGenerator()
		{
			return ConnectionProvider.SqlGenerator;
		}

		protected override DbScript CreateScriptComponent()
		{
			return new SqlScript();
		}

		/// <summary>
		/// The current schema is fixed to "dbo" and is not read from the connection. Identifiers
		/// are quoted with "[" and parameters use "@". MaxWLongVarcharSize is int.MaxValue / 2 in
		/// integer division: 2147483647 / 2 = 1073741823.
		/// </summary>
		protected override SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection)
		{
			return new SqlProviderDataSourceDescriptionDto
			{
				CurrentCatalog = connection.Database,
				SchemaUsage = true,
				CurrentSchema = "dbo",
				SchemaTerm = "schema",
				SpecialCharacters = "@$#",
				IdentifierCase = "Mixed",
				MaxSchemaNameLength = 128,
				MaxTableNameLength = 128,
				MaxColumnNameLength = 128,
				MaxProcedureNameLength = 128,
				MaxVarcharSize = 8000,
				MaxWVarcharSize = 4000,
				MaxVarbinarySize = 8000,
				MaxLongVarcharSize = int.MaxValue,
				MaxWLongVarcharSize = int.MaxValue / 2,
				MaxLongVarbinarySize = int.MaxValue,
				MaxColumnsInTable = 1024,
				JoinCapabilities = JoinOperation.InnerJoin | JoinOperation.LeftOuterJoin | JoinOperation.RightOuterJoin | JoinOperation.FullOuterJoin,
				NullCollation = "Low",
				IdentifierQuoteChar = "[",
				ParameterPrefix = "@"
			};
		}
	}
}
