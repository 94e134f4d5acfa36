using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.Providers.Json;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		/// <summary>
		/// Inserts the rows of parameters one by one, returning the requested columns of each.
		/// </summary>
		protected virtual async Task<IObjectReader> SimpleExecuteBatchInsert(InternalConnection connection, string table, string[] returning, IObjectReader parameters)
		{
			var rows = new List<Dictionary<object, object>>();
			var schema = new ObjectReaderSchema();
			var arrayReader = new ArrayReader(parameters);
			while (await arrayReader.MoveNext().ConfigureAwait(false))
			{
				var values = await GetCurrentRowParameterValues(arrayReader.Current).ConfigureAwait(false);
				using (var command = GenerateInsertCommand(connection, table, values, null))
				{
					var result = await InsertAndReadReturningValues(connection, command, returning ?? new string[0]).ConfigureAwait(false);
					schema = result.Schema;
					var resultReader = new ArrayReader(result);
					rows.Add(await resultReader.MoveNext().ConfigureAwait(false) ? await resultReader.Current.ToDictionaryAsync().ConfigureAwait(false) : new Dictionary<object, object>());
				}
			}
			return new DictionaryObjectReader(rows) { Schema = schema };
		}

		/// <summary>
		/// Runs an insert command and reads back the returning columns from the values it inserted.
		/// </summary>
		protected virtual async Task<IObjectReader> InsertAndReadReturningValues(InternalConnection connection, DbCommand insertCommand, string[] returning, ObjectReaderSchema returningSchema = null)
		{
			await insertCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
			var row = new Dictionary<object, object>();
			var schema = returningSchema ?? new ObjectReaderSchema();
			foreach (var column in returning)
			{
				var parameter = insertCommand.Parameters.Cast<DbParameter>().FirstOrDefault(p => p.SourceColumn == column);
				if (parameter == null)
					continue;
				if (returningSchema == null)
					schema.Add(column, ProviderDataTypeUtils.DbTypeToProviderDataType(parameter.DbType).ToObjectReaderFieldType());
				row[column] = parameter.Value;
			}
			return new DictionaryObjectReader(row) { Schema = schema };
		}

		/// <summary>
		/// Inserts a batch of rows, row by row; providers with a bulk loader override it.
		/// </summary>
		protected virtual Task<IObjectReader> ExecuteBatchInsert(InternalConnection connection, string table, string[] returning, string jobId, string batchId, IObjectReader parameters)
		{
			return SimpleExecuteBatchInsert(connection, table, returning, parameters);
		}
	}
}
