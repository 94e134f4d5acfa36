/*
 * Plugs MySQL and MariaDB into the shared database provider. The base class dispatches the table
 * actions (create, check, drop, merge, delete, read new rows) and runs them on a pooled
 * connection. This class supplies the pieces those actions depend on: the MySQL connection
 * provider, the shared MySqlSQLGenerator that builds the SQL text, the MySqlScript component that
 * runs multi-statement scripts, and a fixed description of the data source.
 */
using System.Collections.Generic;
using System.Data.Common;
using Devart.Common;
using Devart.Data.MySql;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
	/// <summary>
	/// A provider to work with MySQL and MariaDB.
	/// </summary>
	public class MySqlProvider : DevartDatabaseAdoNetProvider
	{
		/// <summary>
		/// Reuses the connection provider's constant so the provider and its connections name the
		/// same type.
		/// </summary>
		public const string TypeName = MySqlConnectionProvider.ConnectionType;

		public MySqlProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		protected override AdoNetConnectionProvider GetConnectionProvider()
		{
			return new MySqlConnectionProvider();
		}

		protected override ISQLGenerator GetSqlGenerator()
		{
			return MySqlSQLGenerator.Instance;
		}

		/// <summary>
		/// Returns a new component on each call, so scripts never share state.
		/// </summary>
		protected override DbScript CreateScriptComponent()
		{
			return new MySqlScript();
		}

		/// <summary>
		/// Only CurrentCatalog comes from the connection. ParameterPrefix is read from the
		/// generator GetSqlGenerator returns, so generated parameter names agree with the
		/// description.
		/// </summary>
		protected override SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection)
		{
			return new SqlProviderDataSourceDescriptionDto
			{
				CurrentCatalog = connection.Database,
				SchemaUsage = false,
				CurrentSchema = null,
				SchemaTerm = null,
				SpecialCharacters = "$",
				IdentifierCase = "Mixed",
				MaxSchemaNameLength = 64,
				MaxTableNameLength = 64,
				MaxColumnNameLength = 64,
				MaxProcedureNameLength = 64,
				MaxVarcharSize = 65535,
				MaxWVarcharSize = 21844,
				MaxVarbinarySize = 65535,
				MaxLongVarcharSize = int.MaxValue,
				MaxWLongVarcharSize = int.MaxValue,
				MaxLongVarbinarySize = int.MaxValue,
				MaxColumnsInTable = 4096,
				JoinCapabilities = JoinOperation.InnerJoin | JoinOperation.LeftOuterJoin | JoinOperation.RightOuterJoin,
				NullCollation = "Low",
				IdentifierQuoteChar = "`",
				ParameterPrefix = MySqlSQLGenerator.Instance.ParameterPrefix
			};
		}
	}
}
