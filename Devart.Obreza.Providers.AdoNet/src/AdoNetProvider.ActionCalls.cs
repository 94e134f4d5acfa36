/*
 * Dispatches an action object by its runtime type to the matching call and returns the resulting
 * object reader. It also runs one command per parameter set, recording each set's error instead of
 * stopping at the first one. Two small helper classes split parameter values into key and non-key
 * columns and quote column names through the provider's SQL generator. A batch run always clears
 * the connection's busy flag when it ends. Modification models are first turned into a SQL
 * statement and then executed as command text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider : Provider
	{
		#region Actions

		#region IActionProvider Members

		private sealed partial class ar
		{
			internal async Task<IObjectReader> kr(InternalConnection connection)
			{
				// Cases are tested in order against the action's runtime type. The batch and
				// single variants of insert, update and delete differ only in the result type
				// requested: Scalar for batch, Indicator for single.
				switch (this.lp.jo)
				{
					case TestAction test:
						return await this.lp.jm.TestConnection(connection, lp.jn).ConfigureAwait(false);
					case GenerateCommandTextAction generate:
						lock (connection)
							connection.IsBusy = false;
						return new DictionaryObjectReader(new Dictionary<object, object> { { "CommandText", generate.ModificationModel != null
							? this.lp.jm.SqlGenerator.GenerateModificationStatement(generate.ModificationModel) : this.lp.jm.SqlGenerator.GenerateSelectStatement(generate.QueryModel) } });
					case GetObjectsAction getObjects:
						return await this.lp.jm.GetObjects(connection, lp.jn).ConfigureAwait(false);
					case GetObjectAction getObject:
						return await this.lp.jm.GetObject(connection, getObject.Name, getObject.Fields, getObject.ParentRelations, getObject.ChildRelations, lp.jn).ConfigureAwait(false);
					case GetReservedWordsAction getReservedWords:
						return await this.lp.jm.GetReservedWords(connection, lp.jn).ConfigureAwait(false);
					case GetDataSourceDescriptionAction getDataSourceDescription:
						return await this.lp.jm.GetDataSourceDescription(connection, lp.jn).ConfigureAwait(false);
					case DeriveCommandParametersAction deriveCommandParameters:
						return this.lp.jm.DeriveCommandParameters(connection, deriveCommandParameters.CommandText, lp.jn);
					case ExecuteCommandAction executeCommand:
						return await this.lp.jm.ExecuteCommandAction(connection, executeCommand.CommandText, lp.jp, lp.jn, this.lo, lp.jq, lp.jr).ConfigureAwait(false);
					case ExecuteQueryModelAction execute:
						return await this.lp.jm.ExecuteQuery(connection, execute.QueryModel, lp.jp, lp.jn, this.lo, lp.jq, lp.jr, execute.BulkQuery).ConfigureAwait(false);
					case ExecuteModificationModelAction execute:
						return await this.lp.jm.ExecuteQuery(connection, execute.ModificationModel, lp.jp, lp.jn, this.lo, lp.jq, lp.jr).ConfigureAwait(false);
					case InsertAction insert:
						return await this.lp.jm.ExecuteInsert(connection, insert.Table, insert.Returning, insert.JobId, insert.BatchId, lp.jp, lp.jq, ActionResultType.Scalar).ConfigureAwait(false);
					case SingleInsertAction insert:
						// A single insert has no job or batch, so both ids are passed as null.
						return await this.lp.jm.ExecuteInsert(connection, insert.Table, insert.Returning, null, null, lp.jp, lp.jq, ActionResultType.Indicator).ConfigureAwait(false);
					case UpdateAction update:
						return await this.lp.jm.ExecuteUpdate(connection, update.Table, update.Keys, lp.jp, lp.jq, ActionResultType.Scalar).ConfigureAwait(false);
					case SingleUpdateAction update:
						return await this.lp.jm.ExecuteUpdate(connection, update.Table, update.Keys, lp.jp, lp.jq, ActionResultType.Indicator).ConfigureAwait(false);
					case DeleteAction delete:
						return await this.lp.jm.ExecuteDelete(connection, delete.Table, lp.jp, lp.jq, ActionResultType.Scalar).ConfigureAwait(false);
					case SingleDeleteAction delete:
						return await this.lp.jm.ExecuteDelete(connection, delete.Table, lp.jp, lp.jq, ActionResultType.Indicator).ConfigureAwait(false);
					case LookupAction lookup:
						// When explicit columns are given, each column name is paired with its
						// parameter name. Otherwise each result column is paired with itself, so
						// ResultColumns ["Id"] becomes ("Id", "Id").
						return await this.lp.jm.ExecuteLookup(connection, lookup.Table, lookup.Columns != null ? lookup.Columns.Select(c => new KeyValuePair<string, string>(c.ColumnName, c.Alias)) : lookup.ResultColumns.Select(c => new KeyValuePair<string, string>(c, c)),
												   lookup.Keys, lp.jp, lookup.CaseInsensitive, this.lo, lp.jn, lp.jq, lp.jr).ConfigureAwait(false);
				}
				// Reached only when no case matched the action's type.
				throw new NotSupportedException("Unknown action: " + lp.jo.GetType().Name + ".");
			}
		}

		#endregion IActionProvider Members

		#endregion Actions

		/// <summary>
		/// IsKey and IsNotKey are exact complements. Matching uses ordinal, case-sensitive string
		/// equality on the column name, and keys must be assigned before either is called.
		/// </summary>
		private sealed class au
		{
			public string[] keys;

			internal bool IsNotKey(ParameterValue param)
			{
				return !keys.Contains(param.Column);
			}

			internal bool IsKey(ParameterValue param)
			{
				return keys.Contains(param.Column);
			}
		}

		private sealed class av
		{
			public AdoNetProvider provider;

			public bool flag;

			/// <summary>
			/// Quotes through the owning provider's generator, so provider must be set before this
			/// is used.
			/// </summary>
			internal string QuoteColumn(ParameterValue param)
			{
				return provider.SqlGenerator.Quote(param.Column);
			}
		}

		#region Batch Actions

		/// <summary>
		/// Produces exactly one output row per input parameter set, in input order. For three sets
		/// where the second fails, the rows are {}, {ErrorMessage}, {}.
		/// </summary>
		protected virtual async Task<IObjectReader> ExecuteCommandActionAsync(InternalConnection connection, string commandText, IObjectReader parameters, string[] keys)
		{
			try
			{
				List<Dictionary<object, object>> rows = new List<Dictionary<object, object>>();

				var reader = new ArrayReader(parameters);
				while (await reader.MoveNext(default(CancellationToken)).ConfigureAwait(false))
				{
					try
					{
						await ExecuteSingleRowUpdate(connection, commandText, keys, reader.Current).ConfigureAwait(false);
						// An empty row marks success; the ErrorMessage column reads as absent for
						// it.
						rows.Add(new Dictionary<object, object>());
					}
					catch (Exception ex)
					{
						rows.Add(new Dictionary<object, object> { { "ErrorMessage", ex.Message } });
						// Reads the failed set's remaining rows to the end before the outer reader
						// advances to the next set.
						while (await reader.Current.ReadAsync(default(CancellationToken)).ConfigureAwait(false))
						{
						}
					}
				}

				var result = new DictionaryObjectReader(rows) { Schema = new ObjectReaderSchema() };
				result.Schema.Add("ErrorMessage", ObjectReaderFieldType.String);
				return result;
			}
			finally
			{
				// Runs even when MoveNext itself throws, so the connection is released on every
				// exit path. The lock serialises the flag change with any other code that locks
				// the same connection.
				lock (connection)
				{
					connection.IsBusy = false;
				}
			}
		}

		#endregion

		public virtual async Task<IObjectReader> ExecuteModificationAction(InternalConnection connection, ModificationModelDto modificationModel, IObjectReader parameters, CancellationToken cancellationToken, ObjectReaderProperties properties, ProviderActionBehaviour providerBehaviour, bool autoCommit = true)
		{
			if (modificationModel == null)
				throw new ProviderException("Please specify the data you want to modify.");

			// The statement is built before execution, so the generator sees the model only after
			// the null check has passed.
			string commandText = SqlGenerator.GenerateModificationStatement(modificationModel);
			return await ExecuteCommandText(connection, commandText, parameters, cancellationToken, properties, providerBehaviour, autoCommit, false).ConfigureAwait(false);
		}
	}
}
