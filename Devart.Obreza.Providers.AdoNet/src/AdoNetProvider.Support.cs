using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		/// <summary>
		/// Whether commands run as a batch of statements; the database providers run them one by one.
		/// </summary>
		protected virtual bool IsBatchCommandSupported()
		{
			return false;
		}

		/// <summary>
		/// A pooled connection of this provider; one for another connection string is opened from it.
		/// </summary>
		protected InternalConnection GetConnection(string connectionString, string applicationName)
		{
			if (string.IsNullOrEmpty(connectionString))
				return AcquireConnection();
			var connection = new InternalConnection(ConnectionProvider.CreateConnection()) { IsBusy = true };
			connection.Connection.ConnectionString = connectionString;
			ConnectionProvider.OpenConnection(connection.Connection);
			lock (connections)
				connections.Add(connection);
			return connection;
		}

		/// <summary>
		/// Looks up the rows of table that match each input row on the given columns (column to parameter name).
		/// </summary>
		protected Task<IObjectReader> ExecuteBatchLookup(InternalConnection connection, string table, Dictionary<string, string> columns, string[] keyColumns, IObjectReader parameters,
			bool caseInsensitive, ObjectReaderProperties properties, CancellationToken cancellationToken, bool disposeProvider)
		{
			return BatchLookupCore(parameters, connection, table, columns, cancellationToken, properties, false, caseInsensitive, keyColumns);
		}

		/// <summary>
		/// Looks up the rows of table that match the one input row.
		/// </summary>
		protected Task<IObjectReader> ExecuteSingleLookup(InternalConnection connection, string table, IEnumerable<KeyValuePair<string, string>> columns, string[] keyColumns, IObjectReader parameters,
			bool caseInsensitive, ObjectReaderProperties properties, CancellationToken cancellationToken, bool disposeProvider)
		{
			return BatchLookupCore(parameters, connection, table, columns.ToDictionary(c => c.Key, c => c.Value), cancellationToken, properties, false, caseInsensitive, keyColumns);
		}

		/// <summary>
		/// The result of a batch lookup, as it is handed back.
		/// </summary>
		protected IObjectReader HandleExceptionAndClearReader(IObjectReader reader)
		{
			return reader;
		}

		/// <summary>
		/// Updates table row by row from the input rows, matching them on the key columns.
		/// </summary>
		protected Task<IObjectReader> ExecuteBatchUpdate(InternalConnection connection, string table, string[] keys, IObjectReader rows)
		{
			return ExecuteCommandActionAsync(connection, table, rows, keys);
		}
	}
}
