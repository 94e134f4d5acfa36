/*
 * The rest of SqlConnectorProvider: the members its Execute dispatches to and that the partial class did not hold.
 * Insert, update and delete run one row (a single object of parameters, or the Single* actions) or a batch (an array);
 * a lookup runs through ExecuteSingleRowLookup (which takes the first row of a batch); a procedure is run as
 * CALL "name"(:p, ...) with the parameters it is given; the change actions select the query model's rows whose
 * created / updated date column is later than the parameter of the same name (all rows when it is not given).
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Connectivity;
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.Connectivity
{
	public abstract partial class SqlConnectorProvider<TService, TConnectorOptions>
	{
		/// <summary>
		/// An array input goes to the batch path unless resultType is SingleRow. SingleInsert
		/// therefore always takes the single-row path, which walks every object in the reader. A
		/// null input is never treated as a batch.
		/// </summary>
		protected Task<IObjectReader> ExecuteInsert(InternalConnection connection, string table, string[] returning, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, ActionResultType resultType = ActionResultType.Complete)
		{
			if (resultType != ActionResultType.SingleRow && IsBatch(parameters))
				return ExecuteBatchInsert(connection, table, returning, parameters, cancellationToken);
			return ExecuteSingleRowInsert(connection, table, returning, parameters, cancellationToken);
		}

		/// <summary>
		/// Splits single rows from batches in the same way as ExecuteInsert. keys names the members
		/// that go into the WHERE clause instead of SET.
		/// </summary>
		protected Task<IObjectReader> ExecuteUpdate(InternalConnection connection, string table, string[] keys, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, ActionResultType resultType = ActionResultType.Complete)
		{
			if (resultType != ActionResultType.SingleRow && IsBatch(parameters))
				return ExecuteBatchUpdate(connection, table, keys, parameters, cancellationToken);
			return ExecuteSingleRowUpdate(connection, table, keys, parameters, cancellationToken);
		}

		/// <summary>
		/// Splits single rows from batches in the same way as ExecuteInsert. In a delete, every
		/// member of a row becomes a WHERE condition.
		/// </summary>
		protected Task<IObjectReader> ExecuteDelete(InternalConnection connection, string table, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, ActionResultType resultType = ActionResultType.Complete)
		{
			if (resultType != ActionResultType.SingleRow && IsBatch(parameters))
				return ExecuteBatchDelete(connection, table, parameters, cancellationToken);
			return ExecuteSingleRowDelete(connection, table, parameters, cancellationToken);
		}

		/// <summary>
		/// Lookups have no batch path. ExecuteSingleRowLookup accepts an array only if it holds at
		/// most one element.
		/// </summary>
		protected Task<IObjectReader> ExecuteLookup(InternalConnection connection, string table, IEnumerable<KeyValuePair<string, string>> columns, string[] keyColumns, IObjectReader parameters, bool caseInsensitive, ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool bypassCache, bool disposeProvider)
		{
			return ExecuteSingleRowLookup(connection, table, columns, keyColumns, parameters, caseInsensitive, properties, cancellationToken, bypassCache, disposeProvider);
		}

		/// <summary>
		/// ConvertParameters reads only the first row of the input, so a batch passes just its
		/// first row to the procedure.
		/// </summary>
		protected async Task<IObjectReader> ExecuteProcedure(InternalConnection connection, string procedure, IObjectReader parameters, ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, ActionResultType resultType, bool disposeProvider)
		{
			IParameters operationParameters = await ConvertParameters(parameters).ConfigureAwait(false);
			// Each parameter is bound by name with a single colon prefix. Leading colons are
			// stripped first, so ":id" and "id" both become ":id". A null parameter set, or an
			// empty one, gives empty parentheses.
			string arguments = operationParameters == null ? "" : string.Join(", ", operationParameters.Select(p => ":" + p.Name.TrimStart(':')));
			// Embedded double quotes in the procedure name are doubled. For example, my"proc gives
			// CALL "my""proc"(:a, :b).
			string commandText = "CALL \"" + procedure.Replace("\"", "\"\"") + "\"(" + arguments + ")";
			return await ExecuteCommandText(connection, commandText, operationParameters, properties, cancellationToken, actionBehaviour, BypassCache, disposeProvider).ConfigureAwait(false);
		}

		protected Task<IObjectReader> GetNew(InternalConnection connection, QueryModelDto queryModel, bool excludeUserChanges, IObjectReader parameters, ObjectReaderProperties properties, bool disposeProvider, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None)
		{
			return GetChanges(connection, queryModel, CreatedDateColumn, parameters, properties, disposeProvider, cancellationToken, actionBehaviour);
		}

		protected Task<IObjectReader> GetNewAndChanged(InternalConnection connection, QueryModelDto queryModel, bool excludeUserChanges, IObjectReader parameters, ObjectReaderProperties properties, bool disposeProvider, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None)
		{
			// Prefers the updated-date column and falls back to the created-date column when a
			// subclass returns null for it.
			return GetChanges(connection, queryModel, UpdatedDateColumn ?? CreatedDateColumn, parameters, properties, disposeProvider, cancellationToken, actionBehaviour);
		}

		protected Task<IObjectReader> GetChanged(InternalConnection connection, QueryModelDto queryModel, bool excludeUserChanges, IObjectReader parameters, ObjectReaderProperties properties, bool disposeProvider, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None)
		{
			return GetChanges(connection, queryModel, UpdatedDateColumn, parameters, properties, disposeProvider, cancellationToken, actionBehaviour);
		}

		/// <summary>
		/// All three change actions share this method. The filter is added only when the converted
		/// first row contains a parameter named exactly like the date column. A null dateColumn
		/// skips the filter.
		/// </summary>
		private async Task<IObjectReader> GetChanges(InternalConnection connection, QueryModelDto queryModel, string dateColumn, IObjectReader parameters, ObjectReaderProperties properties, bool disposeProvider, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour)
		{
			if (queryModel == null)
				throw new ProviderException("Query Model has not been initialized.");

			IParameters operationParameters = await ConvertParameters(parameters).ConfigureAwait(false);
			// The clone keeps the caller's model and its filter unchanged across calls.
			QueryModelDto model = (QueryModelDto)queryModel.Clone();
			if (dateColumn != null && operationParameters != null && operationParameters.Contains(dateColumn))
			{
				// Qualifies the date column with the source of the first select-list column that
				// is a plain column reference. The result is null when the list is null or holds
				// none.
				string source = model.Columns?.Select(c => (c.Expression as ColumnRefDto)?.Source).FirstOrDefault(s => s != null);
				var condition = new FieldConditionDto
				{
					Operator = ConditionOperator.GreaterThan,
					Expression = new ColumnRefDto { Source = source, Column = dateColumn },
					Arguments = new List<ExpressionDto> { new ParameterDto { Name = dateColumn } }
				};
				// Builds an AND group with the date condition first and the model's existing
				// filter second, then makes that group the model's filter.
				var filter = new FilterGroupDto { Operator = GroupOperator.And };
				filter.Items.Add(condition);
				if (model.Filter != null)
					filter.Items.Add(model.Filter);
				model.Filter = filter;
			}

			string commandText = SqlGenerator.GenerateSelectStatement(model);
			return await ExecuteCommandText(connection, commandText, operationParameters, properties, cancellationToken, actionBehaviour, BypassCache, disposeProvider).ConfigureAwait(false);
		}
	}
}
