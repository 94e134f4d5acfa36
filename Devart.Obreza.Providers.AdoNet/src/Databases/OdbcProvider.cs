/*
 * Reaches a data source through its ODBC driver. SQL text, scripts and the connection all come
 * from the ODBC connection provider, and the base class runs its table actions on them.
 */
using System.Collections.Generic;
using System.Data.Common;
using Devart.Common;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
	/// <summary>
	/// A provider to work with a data source through its ODBC driver.
	/// </summary>
	public class OdbcProvider : DevartDatabaseAdoNetProvider
	{
		public const string TypeName = OdbcConnectionProvider.ConnectionType;

		public OdbcProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		protected override AdoNetConnectionProvider GetConnectionProvider()
		{
			return new OdbcConnectionProvider();
		}

		/// <summary>
		/// Takes the generator from ConnectionProvider rather than a fixed instance.
		/// </summary>
		protected override ISQLGenerator GetSqlGenerator()
		{
			return ConnectionProvider.SqlGenerator;
		}

		protected override DbScript CreateScriptComponent()
		{
			// The cast holds only while GetConnectionProvider returns an OdbcConnectionProvider.
			return ((OdbcConnectionProvider)ConnectionProvider).CreateScript();
		}

		/// <summary>
		/// Leaves the size limits unset and fixes "?" as the parameter prefix.
		/// </summary>
		protected override SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection)
		{
			return new SqlProviderDataSourceDescriptionDto
			{
				CurrentCatalog = connection.Database,
				SchemaUsage = false,
				IdentifierCase = "Mixed",
				JoinCapabilities = JoinOperation.InnerJoin | JoinOperation.LeftOuterJoin,
				NullCollation = "None",
				IdentifierQuoteChar = "\"",
				ParameterPrefix = "?"
			};
		}
	}
}
