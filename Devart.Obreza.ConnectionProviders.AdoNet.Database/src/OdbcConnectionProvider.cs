/*
 * Provides ODBC access on top of DatabaseConnectionProvider. The connection string is taken whole
 * from the ConnectionString property, and OpenConnection opens an OdbcConnection on it. The
 * remaining overrides supply the factory, a map from ODBC types to provider types, parameter
 * derivation for stored procedures, and loader and script classes with no behaviour of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using Devart.Common;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	/// <summary>
	/// Connects through an ODBC driver given by its connection string (the framework's System.Data.Odbc). Tables and
	/// columns come from the driver's catalog; the SQL is plain ANSI with double-quoted names.
	/// </summary>
	public class OdbcConnectionProvider : DatabaseConnectionProvider
	{
		public const string ConnectionType = "ODBC";

		public const string ConnectionStringProperty = "ConnectionString";

		public override ISQLGenerator SqlGenerator => SQLiteSQLGenerator.Instance;

		public override AdoNetProvider ProviderType => AdoNetProvider.Odbc;

		public override DbProviderFactory ProviderFactory => OdbcFactory.Instance;

		/// <summary>
		/// The stored value is used as-is, with nothing added. A missing or empty property throws
		/// ProviderException.
		/// </summary>
		public override string GetConnectionString(PropertiesDto connection)
		{
			string value;
			if (!connection.TryGet(ConnectionStringProperty, out value) || string.IsNullOrEmpty(value))
				throw new ProviderException("Required field 'Connection String' is not specified.");
			return value;
		}

		public override DbConnection OpenConnection(PropertiesDto connection)
		{
			var conn = new OdbcConnection(GetConnectionString(connection));
			// If Open fails, the connection is disposed before the rethrow, and the
			// ProviderException keeps the driver's message and exception. On success the caller
			// owns the open connection.
			try
			{
				conn.Open();
			}
			catch (Exception ex)
			{
				conn.Dispose();
				throw new ProviderException(ex.Message, ex);
			}
			return conn;
		}

		protected override string CreateForeignKeysSql(DbConnection connection, string table, bool child)
		{
			return null;
		}

		protected override string[] GetRestriction(string collName, string schema, string objectName, DbConnection conn)
		{
			return null;
		}

		/// <summary>
		/// Keys are OdbcType values cast to int. Several ODBC types share a target: Char, NChar,
		/// VarChar and NVarChar all map to String, and Decimal and Numeric both map to Decimal.
		/// </summary>
		protected override Dictionary<int, ProviderDataType> TypeMapping { get; } = new Dictionary<int, ProviderDataType>
		{
			{ (int)OdbcType.BigInt, ProviderDataType.Int64 },
			{ (int)OdbcType.Binary, ProviderDataType.Binary },
			{ (int)OdbcType.Bit, ProviderDataType.Boolean },
			{ (int)OdbcType.Char, ProviderDataType.String },
			{ (int)OdbcType.Date, ProviderDataType.Date },
			{ (int)OdbcType.DateTime, ProviderDataType.DateTime },
			{ (int)OdbcType.Decimal, ProviderDataType.Decimal },
			{ (int)OdbcType.Double, ProviderDataType.Double },
			{ (int)OdbcType.Image, ProviderDataType.Blob },
			{ (int)OdbcType.Int, ProviderDataType.Int32 },
			{ (int)OdbcType.NChar, ProviderDataType.String },
			{ (int)OdbcType.NText, ProviderDataType.Text },
			{ (int)OdbcType.Numeric, ProviderDataType.Decimal },
			{ (int)OdbcType.NVarChar, ProviderDataType.String },
			{ (int)OdbcType.Real, ProviderDataType.Single },
			{ (int)OdbcType.SmallDateTime, ProviderDataType.DateTime },
			{ (int)OdbcType.SmallInt, ProviderDataType.Int16 },
			{ (int)OdbcType.Text, ProviderDataType.Text },
			{ (int)OdbcType.Time, ProviderDataType.Time },
			{ (int)OdbcType.Timestamp, ProviderDataType.Binary },
			{ (int)OdbcType.TinyInt, ProviderDataType.Byte },
			{ (int)OdbcType.UniqueIdentifier, ProviderDataType.Guid },
			{ (int)OdbcType.VarBinary, ProviderDataType.Binary },
			{ (int)OdbcType.VarChar, ProviderDataType.String }
		};

		public override DbLoader CreateLoader()
		{
			return new OdbcLoader();
		}

		public override DbScript CreateScript()
		{
			return new OdbcScript();
		}

		public override void DeriveParameters(DbCommand command)
		{
			// Parameters are derived only for stored procedure commands. The cast requires an
			// OdbcCommand, so any other command class throws InvalidCastException.
			if (command.CommandType == CommandType.StoredProcedure)
				OdbcCommandBuilder.DeriveParameters((OdbcCommand)command);
		}

		protected override QueryParameterDto CreateQueryParameter(DbParameter parameter)
		{
			// The type comes from the parameter's DbType through ProviderDataTypeUtils, not from
			// TypeMapping.
			return new QueryParameterDto
			{
				Name = parameter.ParameterName,
				Type = (int)ProviderDataTypeUtils.DbTypeToProviderDataType(parameter.DbType)
			};
		}

		/// <summary>
		/// The loader and script subclasses add nothing and take all their behaviour from DbLoader
		/// and DbScript.
		/// </summary>
		private sealed class OdbcLoader : DbLoader
		{
		}

		private sealed class OdbcScript : DbScript
		{
		}
	}
}
