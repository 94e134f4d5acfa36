/*
 * Deletes the row a reader currently points at using a delete command generated from that row's
 * parameter values, then reports the affected-row count through an empty reader's properties.
 */
#region Using Directives

using global::System;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Threading.Tasks;
using global::Devart.Obreza.ConnectionProviders;
using global::Devart.Obreza.ConnectionProviders.AdoNet;
using global::Devart.Obreza.ConnectionProviders.Models;
using global::Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;

#endregion

namespace Devart.Obreza.Providers.AdoNet {
	public abstract partial class AdoNetProvider : Provider, IActionProvider, IDisposable {

		private async Task<IObjectReader> ExecuteSingleRowDelete(InternalConnection connection, string objectName, IObjectReader reader) {
			int rowsAffected = 0;
			List<ParameterValue> parameterValues = await GetCurrentRowParameterValues(reader).ConfigureAwait(false);
			// If no parameter values come back, no command runs and the reported count stays zero.
			if (parameterValues != null) {
				using (DbCommand command = GenerateDeleteCommand(connection, objectName, parameterValues, null)) {
					// The command is disposed once the delete finishes.
					rowsAffected = await command.ExecuteNonQueryAsync().ConfigureAwait(false);
				}
			}
			ObjectReaderProperties properties = new ObjectReaderProperties();
			ObjectReaderPropertiesExtensions.SetRowsAffected(properties, rowsAffected);
			// The returned reader has no rows and an empty schema, so the rows-affected property
			// is all it carries.
			return new DictionaryObjectReader(new List<Dictionary<object, object>>()) {
				Schema = new ObjectReaderSchema(),
				Properties = properties
			};
		}
	}
}
