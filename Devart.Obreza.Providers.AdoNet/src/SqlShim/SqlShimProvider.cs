/*
 * Adds change-tracking reads to the ADO.NET provider. Execute intercepts the four change actions
 * before falling back to the base. GetNew filters on the connection provider's created-date
 * column, while GetChanged and GetNewAndChanged both filter on its modified-date column.
 * GetDeleted asks the connection provider to generate the deleted-rows query. FirstRow reduces the
 * input to its first row as a dictionary, and DateOf reads a date from that row by
 * case-insensitive name. Each statement runs on a connection from AcquireConnection through
 * ExecuteCommandText.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Data;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.SqlShim;
using Devart.Obreza.ConnectionProviders.AdoNet.SqlShim.SQLGenerators;

namespace Devart.Obreza.Providers.AdoNet.SqlShim
{
	/// <summary>
	/// The base of the providers over SQL-shim data sources (QuickBooks): besides the ADO.NET actions it reads the rows
	/// created or modified after a point in time, and the rows deleted in a period, through the columns and the deleted-rows
	/// query its connection provider names.
	/// </summary>
	[ProviderAction(typeof(GetNewAction), "GetNew", 30)]
	[ProviderAction(typeof(GetChangedAction), "GetChanged", 31)]
	[ProviderAction(typeof(GetNewAndChangedAction), "GetNewAndChanged", 32)]
	[ProviderAction(typeof(GetDeletedAction), "GetDeleted", 33)]
	public abstract class SqlShimProvider : AdoNetProvider
	{
		// The input columns that bound a GetDeleted period.
		public const string StartDateParameter = "StartDate";
		public const string EndDateParameter = "EndDate";

		protected SqlShimProvider(IDictionary<string, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// The loader that writes rows of table in the given mode.
		/// </summary>
		protected abstract SqlShimLoader CreateLoader(string table, LoaderMode mode);

		/// <summary>
		/// Casts the base ConnectionProvider to the SQL-shim interface. If the connection provider
		/// does not implement it, every change action throws InvalidCastException when it reads a
		/// column name or the deleted-rows query.
		/// </summary>
		protected ISqlShimConnectionProvider ShimConnectionProvider => (ISqlShimConnectionProvider)ConnectionProvider;

		protected override ISQLGenerator GetSqlGenerator()
		{
			return SqlShimSQLGenerator.Instance;
		}

		/// <summary>
		/// Reports no schema support and no size limits, and only inner and left outer joins. The
		/// parameter prefix comes from SqlGenerator, so it matches the statements this provider
		/// builds.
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
				ParameterPrefix = SqlGenerator.ParameterPrefix
			};
		}

		public override async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			// The switch matches by type, so a subclass of one of these action types is handled
			// here as well. Any other action goes to the base Execute.
			switch (action)
			{
				case GetNewAction getNew:
					return await GetChanges(getNew.QueryModel, ShimConnectionProvider.CreatedDateColumn, parameters, cancellationToken).ConfigureAwait(false);
				case GetChangedAction getChanged:
					return await GetChanges(getChanged.QueryModel, ShimConnectionProvider.ModifiedDateColumn, parameters, cancellationToken).ConfigureAwait(false);
				case GetNewAndChangedAction getNewAndChanged:
					return await GetChanges(getNewAndChanged.QueryModel, ShimConnectionProvider.ModifiedDateColumn, parameters, cancellationToken).ConfigureAwait(false);
				case GetDeletedAction getDeleted:
					return await GetDeleted(getDeleted.Table, parameters, cancellationToken).ConfigureAwait(false);
			}
			return await base.Execute(action, parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
		}

		/// <summary>
		/// For an array input every element is read, but only the first is returned. For example,
		/// an array of three objects yields the dictionary of the first object. Null input gives an
		/// empty dictionary.
		/// </summary>
		private static async Task<Dictionary<object, object>> FirstRow(IObjectReader parameters)
		{
			if (parameters == null)
				return new Dictionary<object, object>();
			var rows = new List<Dictionary<object, object>>();
			if (parameters.RootType == ObjectReaderType.Array)
			{
				var reader = new ArrayReader(parameters);
				while (await reader.MoveNext().ConfigureAwait(false))
					rows.Add(await reader.Current.ToDictionaryAsync().ConfigureAwait(false));
			}
			else
				rows.Add(await parameters.ToDictionaryAsync().ConfigureAwait(false));
			// FirstOrDefault returns null for an empty array, and the empty dictionary that
			// replaces it lets callers look up names without a null check.
			return rows.FirstOrDefault() ?? new Dictionary<object, object>();
		}

		/// <summary>
		/// Matches the key's string form against name, ignoring case. With no match, FirstOrDefault
		/// yields a default pair whose Value is null, so the result is null. A null name also finds
		/// nothing unless a key converts to null.
		/// </summary>
		private static DateTime? DateOf(Dictionary<object, object> row, string name)
		{
			var pair = row.FirstOrDefault(p => string.Equals(Convert.ToString(p.Key), name, StringComparison.OrdinalIgnoreCase));
			// The value is converted with the invariant culture. A string must therefore be in an
			// invariant format, or Convert throws FormatException.
			return pair.Value == null ? (DateTime?)null : Convert.ToDateTime(pair.Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The query model's rows whose date column is later than the input's value of that column (all rows without it).
		/// </summary>
		protected virtual async Task<IObjectReader> GetChanges(QueryModelDto queryModel, string dateColumn, IObjectReader parameters, CancellationToken cancellationToken)
		{
			// Works on a clone so that the filter added below does not change the caller's query
			// model.
			var query = (QueryModelDto)queryModel.Clone();
			var since = DateOf(await FirstRow(parameters).ConfigureAwait(false), dateColumn);
			IObjectReader sinceParameter = null;
			// The date filter is added only when the first input row has a value under the date
			// column's name.
			if (since.HasValue && !string.IsNullOrEmpty(dateColumn))
			{
				// Qualifies the date column with the source of the first select-list column that
				// is a plain column reference. When the list has none, the source is null.
				var source = query.Columns.Select(c => c.Expression).OfType<ColumnRefDto>().Select(c => c.Source).FirstOrDefault();
				var condition = new FilterGroupDto { Operator = GroupOperator.And };
				condition.Items.Add(new FieldConditionDto
				{
					Operator = ConditionOperator.GreaterThan,
					Expression = new ColumnRefDto { Source = source, Column = dateColumn },
					Arguments = new List<ExpressionDto> { new ParameterDto { Name = dateColumn } }
				});
				// The new condition is joined with AND onto any existing filter. The parameter
				// named after the date column carries the cut-off value read from the input.
				query.Filter = FilterBuilder.AppendFilter(query.Filter, GroupOperator.And, condition);
				sinceParameter = new DictionaryObjectReader(new Dictionary<object, object> { { dateColumn, since.Value } });
			}
			var connection = AcquireConnection();
			return await ExecuteCommandText(connection, SqlGenerator.GenerateSelectStatement(query), sinceParameter, cancellationToken,
				new ObjectReaderProperties(), ProviderActionBehaviour.Execute, false, false).ConfigureAwait(false);
		}

		/// <summary>
		/// The rows of table deleted between the input's StartDate and EndDate (from the first moment to now without them).
		/// </summary>
		protected virtual async Task<IObjectReader> GetDeleted(string table, IObjectReader parameters, CancellationToken cancellationToken)
		{
			// Both bounds come from the first input row. When they are missing, the bounds become
			// DateTime.MinValue and the current UTC time.
			var row = await FirstRow(parameters).ConfigureAwait(false);
			var start = DateOf(row, StartDateParameter) ?? DateTime.MinValue;
			var end = DateOf(row, EndDateParameter) ?? DateTime.UtcNow;
			var connection = AcquireConnection();
			// The connection provider generates the SQL text for the period, so the shape of the
			// deleted-rows query is up to it.
			return await ExecuteCommandText(connection, ShimConnectionProvider.GenerateSelectDeleted(table, start, true, end, true), null, cancellationToken,
				new ObjectReaderProperties(), ProviderActionBehaviour.Execute, false, false).ConfigureAwait(false);
		}
	}
}
