/*
 * Declares the contracts for a SQL connector service and the operations it produces. A service
 * builds an ISqlOperation either from a parsed SqlNode tree or from SQL text with parameters.
 * Unless bypassCache is set, creation may go through the service's IServiceCache. Operations run
 * synchronously or asynchronously and return an IResultSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	public interface IServiceCache : IDisposable
	{
		ISqlOperation CreateOperation(SqlNode statement, Dictionary<string, IMetadataObject> metadata = null);
	}

	public interface ISqlConnectorService : IConnectorService, IDisposable
	{
		IServiceMetadata InformationSchemaMetadata { get; }

		IServiceCache Cache { get; }

		ISqlOperation CreateSqlOperation(SqlNode statement, bool bypassCache = false);

		ISqlOperation CreateSqlOperation(string sql, IParameters parameters, bool bypassCache = false);

		/// <summary>
		/// Maps each parameter found in the SQL text to a DbType, keyed by parameter name.
		/// </summary>
		Dictionary<string, DbType> DeriveParameters(string sql);
	}

	public interface ISqlOperation : IOperation, IDisposable
	{
		IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default);

		Task<IResultSet> ExecuteAsync(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default, CancellationToken cancellationToken = default(CancellationToken));
	}

	public interface ISqlShimParameter : IParameter
	{
		SqlDataType SqlType { get; }
	}

	/// <summary>
	/// The values are written as bit values, but the enum has no Flags attribute; SchemaOnly is the
	/// only non-default behavior.
	/// </summary>
	public enum SqlOperationBehavior
	{
		Default = 0x0,
		SchemaOnly = 0x1,
	}
}
