/*
 * Registers the actions the ADO.NET provider supports and implements two of their paths. A batch
 * lookup gathers parameter rows, builds one lookup command and returns its rows as an object
 * reader. A query-model run turns the model into a SELECT and executes it as command text.
 * Parameter rows are read token by token, so nested objects and arrays become JSON string
 * parameters and the order of fields is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Devart.Common;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.Models;
using Devart.Obreza.Providers.Json;

namespace Devart.Obreza.Providers.AdoNet
{
	// Each attribute registers one action class under its ProviderActionType. The Single variants
	// also pass an explicit name.
	[ProviderActionAttribute(typeof(GenerateCommandTextAction), ProviderActionType.GenerateCommandText, Internal = true)]
	[ProviderActionAttribute(typeof(GetObjectsAction), ProviderActionType.GetObjects)]
	[ProviderActionAttribute(typeof(ExecuteQueryModelAction), ProviderActionType.ExecuteQueryModel)]
	[ProviderActionAttribute(typeof(ExecuteModificationModelAction), ProviderActionType.ExecuteModificationModel, Internal = true)]
	[ProviderActionAttribute(typeof(ExecuteCommandAction), ProviderActionType.ExecuteCommand)]
	[ProviderActionAttribute(typeof(TestAction), ProviderActionType.Test)]
	[ProviderActionAttribute(typeof(GetObjectAction), ProviderActionType.GetObject)]
	[ProviderActionAttribute(typeof(DeriveCommandParametersAction), ProviderActionType.DeriveCommandParameters, Internal = true)]
	[ProviderActionAttribute(typeof(GetReservedWordsAction), ProviderActionType.GetReservedWords, Internal = true)]
	[ProviderActionAttribute(typeof(InsertAction), ProviderActionType.Insert)]
	[ProviderActionAttribute(typeof(SingleInsertAction), "SingleInsert", ProviderActionType.SingleInsert)]
	[ProviderActionAttribute(typeof(SingleUpdateAction), "SingleUpdate", ProviderActionType.SingleUpdate)]
	[ProviderActionAttribute(typeof(SingleDeleteAction), "SingleDelete", ProviderActionType.SingleDelete)]
	[ProviderActionAttribute(typeof(LookupAction), ProviderActionType.Lookup)]
	[ProviderActionAttribute(typeof(GetDataSourceDescriptionAction), ProviderActionType.GetDataSourceDescription, Internal = true)]
	[ProviderActionAttribute(typeof(UpdateAction), ProviderActionType.Update)]
	[ProviderActionAttribute(typeof(DeleteAction), ProviderActionType.Delete)]
	public abstract partial class AdoNetProvider : Provider
	{
		// Collects one parameter list per input row, either every row of a batch or the single
		// row. It keeps only the required columns when any are given and skips rows with no usable
		// values before the command is generated.
		private async Task<IObjectReader> BatchLookupCore(IObjectReader reader, InternalConnection connection,
			string tableName, Dictionary<string, string> referenceColumns, CancellationToken cancellationToken,
			ObjectReaderProperties properties, bool returnAllColumns, bool caseInsensitive, string[] requiredColumns)
		{
			var parameters = new List<IEnumerable<ParameterValue>>();
			if (IsBatch(reader))
			{
				var batchReader = new ArrayReader(reader);
				while (await batchReader.MoveNext().ConfigureAwait(false))
				{
					var currentRowParameters = await GetCurrentRowParameterValues(batchReader.Current).ConfigureAwait(false);
					// With requiredColumns ["Id"], a row {Id: 5, Name: "x"} keeps only Id.
					if (requiredColumns?.Length > 0)
					{
						currentRowParameters?.RemoveAll(parameterValue => !requiredColumns.Contains(parameterValue.Column));
					}

					// A row left empty, or whose values are all null or DBNull such as {Id: null},
					// adds no lookup key.
					if (currentRowParameters != null
						&& currentRowParameters.Count() > 0
						&& !currentRowParameters.All(p => p.Value == null || p.Value == DBNull.Value))
					{
						parameters.Add(currentRowParameters);
					}
				}
			}
			else
			{
				var currentRowParameters =
					await GetCurrentRowParameterValues(reader).ConfigureAwait(false);
				if (requiredColumns?.Length > 0)
				{
					currentRowParameters?.RemoveAll(parameterValue => !requiredColumns.Contains(parameterValue.Column));
				}
				if (currentRowParameters != null
						&& currentRowParameters.Count() > 0
						&& !currentRowParameters.All(p => p.Value == null || p.Value == DBNull.Value))
				{
					parameters.Add(currentRowParameters);
				}
			}

			using (var command = GenerateBatchLookupCommand(connection, tableName, referenceColumns, parameters, caseInsensitive))
			{
				// The native command text is recorded before execution, so it is set even when
				// execution throws.
				properties.SetNativeCommand(command.CommandText);
				DbDataReaderWrapper dataReader = null;
				DbDataReader commandReader = null;
				try
				{
					// Whether or not any row qualified, the command runs through
					// properties.MeasureExecution.
					if (parameters.Count > 0)
						await properties.MeasureExecution(async () =>
							{
								commandReader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
							})
							.ConfigureAwait(false);
					else
						await properties.MeasureExecution(async () =>
							{
								commandReader = await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
							})
							.ConfigureAwait(false);

					dataReader = new DbDataReaderWrapper(commandReader, ConnectionProvider);

					properties.SetRowsAffected(dataReader.RecordsAffected);

					var schemaTable = dataReader.GetSchemaTable();

					var result = new ObjectReader(this, connection, dataReader, caseInsensitive, SupportNestedObjects,
						properties);
					// The result's schema is filled from the reader's schema table.
					InitObjectReaderSchema(result.Schema, schemaTable);

					return result;
				}
				catch
				{
					// On failure the raw reader is disposed before rethrowing. On success it stays
					// open inside the returned ObjectReader.
					commandReader?.Dispose();

					throw;
				}
			}
		}

		// Rejects a null model, generates the SELECT text from it and passes that text to
		// ExecuteCommandText with the same settings.
		private async Task<IObjectReader> ExecuteQueryModel(InternalConnection connection, QueryModelDto modelDto,
			IObjectReader parameters, CancellationToken cancellationToken, ObjectReaderProperties properties,
			ProviderActionBehaviour providerBehaviour, bool singleRow, bool useDefaultValues)
		{
			if (modelDto == null)
				throw new ProviderException(SR.QueryModelIsMandatory);

			var commandText = SqlGenerator.GenerateSelectStatement(modelDto);

			return await ExecuteCommandText(connection, commandText, parameters,
				cancellationToken, properties, providerBehaviour, singleRow, useDefaultValues).ConfigureAwait(false);
		}

		// Reads the tokens of one object up to its closing EndObject at depth 0. Each value
		// becomes a ParameterValue whose ordinal is its position in the list.
		private async Task<List<ParameterValue>> GetCurrentRowParameterValues(IObjectReader reader)
		{
			if (reader == null)
				return null;

			// parameters order is critical for multiple values per tag expressions
			// please do not rewrite to a dictionary
			var parameters = new List<ParameterValue>();

			while (await reader.ReadAsync().ConfigureAwait(false))
			{
				// While the reader sits on a nested start below the top level, that nested value
				// is stored as one JSON string parameter.
				while ((reader.Token == ObjectReaderToken.StartObject
						|| reader.Token == ObjectReaderToken.StartArray)
					   && reader.Depth > 1)
				{
					var value = reader.ToJsonString(false, false, null);
					parameters.Add(new ParameterValue(
						SqlGenerator.ValidateColumnName(reader.GetName()),
						value,
						ObjectReaderFieldType.String,
						parameters.Count));
				}

				if (reader.Token == ObjectReaderToken.EndObject)
				{
					if (reader.Depth == 0)
					{
						// One more read moves the reader past the row's closing token before the
						// list is returned.
						await reader.ReadAsync().ConfigureAwait(false);
						return parameters;
					}
				}
				else if (reader.Token == ObjectReaderToken.Value
				         || reader.Token == ObjectReaderToken.DataSet)
				{
					// Names pass through SqlGenerator.ValidateColumnName before they become
					// parameter names.
					var paramName = SqlGenerator.ValidateColumnName(reader.GetName());

					// A DataSet token gets DBNull as its value and keeps only its name and type.
					if (reader.Token == ObjectReaderToken.DataSet)
						parameters.Add(new ParameterValue(
							paramName,
							DBNull.Value,
							reader.GetField()?.Type ?? reader.Type,
							parameters.Count));
					else
						parameters.Add(new ParameterValue(
							paramName,
							reader.GetValue(),
							reader.GetField()?.Type ?? reader.Type,
							parameters.Count));
				}
			}

			// Reaching the end without a top-level EndObject yields null, which BatchLookupCore
			// treats as no row.
			return null;
		}
	}
}
