using Devart.Obreza.Providers.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.Models;
using Devart.Obreza.Providers.AdoNet.Properties;
using Newtonsoft.Json;

namespace Devart.Obreza.Providers.AdoNet
{
	/// <summary>
	/// Provides a client interface to ADO.NET data sources.
	/// </summary>
	public abstract partial class AdoNetProvider : Provider
	{
		#region Methods

		#region Update

		/// <summary>
		/// Generates the update command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="columnParameterValues">The column parameter values.</param>
		/// <param name="keyParameterValues">The key parameter values.</param>
		/// <returns>DbCommand.</returns>
		protected virtual DbCommand GenerateUpdateCommand(InternalConnection connection, string table, IEnumerable<ParameterValue> columnParameterValues, IEnumerable<ParameterValue> keyParameterValues)
		{
			if (columnParameterValues.Count() == 0)
				throw new ProviderException(Resources.TableIsReadOnly1 + table + Resources.TableIsReadOnly2);

			var command = ConnectionProvider.CreateCommand(connection.Connection, false);
			command.CommandText = string.Format("UPDATE {0} SET {1}", SqlGenerator.GetValidTableName(table),
				string.Join(", ", columnParameterValues.Select(columnValue => SqlGenerator.Quote(columnValue.Column) + " = " + SqlGenerator.ParameterPrefix + "p" + columnValue.Index.ToString())));

			command.CommandText += string.Format(" WHERE {0}", string.Join(" AND ", keyParameterValues.Select(keyValue => GetFilterCondition(keyValue.Column, SqlGenerator.ParameterPrefix + "p" + keyValue.Index.ToString(), keyValue.Value))));

			foreach (var columnValue in columnParameterValues)
			{
				var p = command.CreateParameter();
				p.ParameterName = GetParameterName("p" + columnValue.Index.ToString());
				SetParameterValue(p, columnValue.Value, columnValue.Type);
				command.Parameters.Add(p);
			}
			foreach (var keyValue in keyParameterValues)
			{
				var p = command.CreateParameter();
				p.ParameterName = GetParameterName("p" + keyValue.Index.ToString());
				SetParameterValue(p, keyValue.Value, keyValue.Type);
				command.Parameters.Add(p);
			}

			return command;
		}
		#endregion Update

		#region Delete
		/// <summary>
		/// Executes the deletion.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="actionBehaviour">The action behaviour.</param>
		/// <param name="actionResultType">Type of the action result.</param>
		/// <returns>IObjectReader.</returns>
		protected async Task<IObjectReader> ExecuteDelete(InternalConnection connection, string table, IObjectReader parameters, ProviderActionBehaviour actionBehaviour, ActionResultType actionResultType = ActionResultType.None)
		{
			return await ExecuteInternalDelete(parameters, connection, table).ConfigureAwait(false);
		}

#if ADONET_SECOND_COPY // left out: AdoNetProvider.SingleRowDelete.cs holds the copy of ExecuteSingleRowDelete that is built
		/// <summary>
		/// Executes the single row delete.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>IObjectReader.</returns>
		protected virtual async Task<IObjectReader> ExecuteSingleRowDelete(InternalConnection connection, string table, IObjectReader parameters)
		{
			var result = new NonResultReader(parameters.CurrentRowIndex, 0);

			var keyParameterValues = await GetCurrentRowParameterValues(parameters);

			//create command
			using (var command = GenerateDeleteCommand(connection, table, keyParameterValues, null))
			{
				if (command.CommandText.Length > 0)
				{
					//execute command
					result.RecordsAffected = await command.ExecuteNonQueryAsync();
				}
			}

			return result;
		}
#endif

		/// <summary>
		/// Generates the delete command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="keyParameterValues">The key parameter values.</param>
		/// <param name="operators">The operators.</param>
		/// <returns>DbCommand.</returns>
		protected virtual DbCommand GenerateDeleteCommand(InternalConnection connection, string table, IEnumerable<ParameterValue> keyParameterValues, List<string> operators)
		{
			var command = ConnectionProvider.CreateCommand(connection.Connection, false);

			command.CommandText = string.Format(@"DELETE FROM {0} ", SqlGenerator.GetValidTableName(table));


			var condition = new List<string>();
			foreach (var keyValue in keyParameterValues)
			{
				if (operators == null)
				{
					condition.Add(GetFilterCondition(keyValue.Column, SqlGenerator.ParameterPrefix + "p" + keyValue.Index.ToString(), keyValue.Value));
				}
				else
				{
					var oper = operators[condition.Count];
					condition.Add(SqlGenerator.Quote(keyValue.Column) + " " + oper + " " + SqlGenerator.ParameterPrefix + "p" + keyValue.Index.ToString());
				}
			}

			command.CommandText += string.Format(" WHERE {0}", string.Join(" AND ", condition));

			foreach (var keyValue in keyParameterValues)
			{
				var p = command.CreateParameter();
				p.ParameterName = GetParameterName("p" + keyValue.Index.ToString());
				SetParameterValue(p, keyValue.Value, keyValue.Type);
				command.Parameters.Add(p);
			}

			return command;
		}

		#endregion

		#region Lookup

		#region Lookup

		/// <summary>
		/// Executes the lookup.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="keyColumns">The key columns.</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="caseInsensitive">if set to <c>true</c> [case insensitive].</param>
		/// <param name="properties">The properties.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <param name="actionBehaviour">The action behaviour.</param>
		/// <param name="disposeProvider">if set to <c>true</c> [dispose provider].</param>
		/// <returns>The <see cref="Task{TResult}" /></returns>
		protected async Task<IObjectReader> ExecuteLookup(InternalConnection connection, string table, IEnumerable<KeyValuePair<string, string>> columns, string[] keyColumns, IObjectReader parameters, bool caseInsensitive,
			ObjectReaderProperties properties, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			if (IsBatch(parameters))
			{
				return HandleExceptionAndClearReader(await ExecuteBatchLookup(connection, table, columns.ToDictionary(column => column.Key, column => column.Value), keyColumns, parameters, caseInsensitive, properties, cancellationToken, disposeProvider));
			}
			else
			{
				return await ExecuteSingleLookup(connection, table, columns, keyColumns, parameters, caseInsensitive, properties, cancellationToken, disposeProvider);
			}
		}

		/// <summary>
		/// Generates the lookup command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="keyParameterValues">The key parameter values.</param>
		/// <param name="caseInsensitive">if set to <c>true</c> [case insensitive].</param>
		/// <returns>DbCommand.</returns>
		protected virtual DbCommand GenerateLookupCommand(InternalConnection connection, string table, IEnumerable<KeyValuePair<string, string>> columns, IEnumerable<ParameterValue> keyParameterValues, bool caseInsensitive)
		{
			var command = ConnectionProvider.CreateCommand(connection.Connection, false);
			var commandText = new StringBuilder();
			int i = 0;
			

			commandText.Append("SELECT ");
			foreach (var column in columns)
			{
				if (i > 0)
					commandText.Append(", ");
				commandText.Append(SqlGenerator.Quote(column.Key));

				if (!string.IsNullOrEmpty(column.Value))
				{
					commandText.Append(' ');
					if (SqlGenerator.UseAsForAlias)
						commandText.Append("AS ");
					commandText.Append(SqlGenerator.Quote(SqlGenerator.ValidateName(column.Value)));
				}
				i++;
			}
			commandText.Append(string.Format(" FROM {0}", SqlGenerator.GetValidTableName(table)));
			if (keyParameterValues != null && keyParameterValues.Count() > 0)
			{
				commandText.Append(string.Format(" WHERE {0}", string.Join(" AND ", keyParameterValues.Select(keyValue => GetFilterCondition(keyValue.Column, SqlGenerator.ParameterPrefix + "p" + keyValue.Index.ToString(), keyValue.Value, caseInsensitive)))));
				foreach (var keyValue in keyParameterValues)
				{
					var p = command.CreateParameter();
					p.ParameterName = GetParameterName("p" + keyValue.Index.ToString());
					SetParameterValue(p, keyValue.Value, keyValue.Type);
					command.Parameters.Add(p);
					i++;
				}
			}

			command.CommandText = commandText.ToString();

			return command;
		}

		/// <summary>
		/// Generates the batch lookup command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="table">The table.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="listKeys">The list keys.</param>
		/// <param name="caseInsensitive">if set to <c>true</c> [case insensitive].</param>
		/// <returns>DbCommand.</returns>
		protected virtual DbCommand GenerateBatchLookupCommand(InternalConnection connection, string table, Dictionary<string, string> columns, List<IEnumerable<ParameterValue>> listKeys, bool caseInsensitive)
		{
			var command = ConnectionProvider.CreateCommand(connection.Connection, false);
			var commandText = new StringBuilder();

			var isFirst = true;
			commandText.Append("SELECT ");
			if (listKeys != null && listKeys.Count() > 0)
			{
				commandText.Append(string.Join(", ", listKeys[0].Select(keyValue => SqlGenerator.Quote(keyValue.Column))));
				isFirst = false;
			}

			foreach (var column in columns)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
					commandText.Append(", ");
				commandText.Append(SqlGenerator.Quote(column.Key));

				if (!string.IsNullOrEmpty(column.Value))
				{
					commandText.Append(' ');
					if (SqlGenerator.UseAsForAlias)
						commandText.Append("AS ");
					commandText.Append(SqlGenerator.Quote(SqlGenerator.ValidateName(column.Value)));
				}
			}
			commandText.Append(string.Format(" FROM {0}", SqlGenerator.GetValidTableName(table)));
			if (listKeys != null && listKeys.Count() > 0)
			{
				commandText.Append(" WHERE ");
				isFirst = true;
				var offsetParameters = 0;
				foreach (var keyParameters in listKeys)
				{
					var condition = string.Format("({0})", string.Join(" AND ", keyParameters.Select(keyValue => GetFilterCondition(keyValue.Column, SqlGenerator.ParameterPrefix + "p" + (offsetParameters + keyValue.Index).ToString(), keyValue.Value, caseInsensitive, ProviderDataTypeUtils.ProviderDataTypeToDbType(keyValue.Type.ToConnectionProviderType())))));
					if (isFirst)
					{
						isFirst = false;
						commandText.Append("(" + condition + ")");
					}
					else
						commandText.Append(" OR (" + condition + ")");

					foreach (var keyValue in keyParameters)
					{
						var p = command.CreateParameter();
						p.ParameterName = GetParameterName("p" + (offsetParameters + keyValue.Index).ToString());
						SetParameterValue(p, keyValue.Value, keyValue.Type);
						command.Parameters.Add(p);
					}

					offsetParameters += keyParameters.Count();
				}
			}

			command.CommandText = commandText.ToString();

			return command;
		}

		/// <summary>
		/// Gets the filter condition.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="value">The value.</param>
		/// <param name="caseInsensitive">if set to <c>true</c> [case insensitive].</param>
		/// <returns>System.String.</returns>
		protected virtual string GetFilterCondition(string columnName, string parameterName, object value, bool caseInsensitive = false)
		{
			return GetFilterCondition(columnName, parameterName, value, caseInsensitive, DbType.String);
		}

		/// <summary>
		/// Gets the filter condition.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="value">The value.</param>
		/// <param name="caseInsensitive">if set to <c>true</c> [case insensitive].</param>
		/// <param name="dbType">Type of the database.</param>
		/// <returns>System.String.</returns>
		protected virtual string GetFilterCondition(string columnName, string parameterName, object value, bool caseInsensitive, DbType dbType)
		{
			if (value == null || value is DBNull)
			{
				return string.Format("{0} IS NULL", SqlGenerator.Quote(columnName));
			}
			else if (caseInsensitive)
			{
				return string.Format("UPPER({0}) = UPPER({1})", SqlGenerator.Quote(columnName), parameterName);
			}
			else
			{
				return string.Format("{0} = {1}", SqlGenerator.Quote(columnName), parameterName);
			}
		}

		#endregion

		#endregion Lookup

		#region Overrided

		#region Connection

		/// <summary>
		/// Acquires the connection.
		/// </summary>
		/// <returns>DbConnection.</returns>
		protected virtual InternalConnection AcquireConnection()
		{
			var closedConnections = new List<InternalConnection>();
			try
			{
				lock (connections)
				{
					foreach (var connection in connections.ToList())
					{
						if (connection.Connection.State == ConnectionState.Broken || connection.Connection.State == ConnectionState.Closed)
						{
							closedConnections.Add(connection);
							connections.Remove(connection);
						}
						else
						{
							lock (connection)
							{
								if (!connection.IsBusy)
								{
									if (!PingConnection(connection.Connection))
									{
										closedConnections.Add(connection);
										connections.Remove(connection);
										continue;
									}

									connection.IsBusy = true;
									return connection;
								}
							}
						}
					}
				}
			}
			finally
			{
				foreach (var connection in closedConnections)
				{
					try
					{
						connection.Dispose();
					}
					catch
					{
					}
				}
			}

			var result = new InternalConnection(ConnectionProvider.OpenConnection(connectionProperties)) { IsBusy = true };
			lock (connections)
			{
				connections.Add(result);
			}

			return result;
		}

		/// <summary>
		/// Pings the connection.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns><c>true</c> if the connection is alive, <c>false</c> otherwise.</returns>
		protected virtual bool PingConnection(DbConnection connection)
		{
			return true;
		}
		#endregion Connection

		#region NonQuery modification
		/// <summary>
		/// Determines whether the specified parameters is batch.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <returns><c>true</c> if the specified parameters is batch; otherwise, <c>false</c>.</returns>
		protected bool IsBatch(IObjectReader parameters)
		{
			if (parameters == null)
				return false;
			return parameters.RootType == ObjectReaderType.List;
		}

#if ADONET_SECOND_COPY // left out: AdoNetProvider.ActionsAndBatchLookup.cs holds the copy of GetCurrentRowParameterValues that is built
		/// <summary>
		/// Gets the parameter values of the current row.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The <see cref="Task{List}" /></returns>
		protected async Task<List<ParameterValue>> GetCurrentRowParameterValues(IObjectReader parameters)
		{
			var result = new List<ParameterValue>();

			for (int i = 0; i < parameters.FieldsInfo.Length; i++)
			{
				var field = parameters.FieldsInfo[i];
				if (field.Type == ObjectReaderType.List)
					continue;

				var currentValue = await parameters.GetValue(field.Index);

				var v = new ParameterValue
				{
					Index = i,
					Column = field.Name,
					Value = currentValue,
					Type = field.DataType
				};

				result.Add(v);
			}

			return result;
		}
#endif
		#endregion

		/// <summary>
		/// Corrects the nested object.
		/// </summary>
		/// <param name="field">The current field descriptor.</param>
		/// <param name="jsonText">Json parsed data of objects.</param>
		/// <returns>String json data, modified if needed.</returns>
		protected virtual string CorrectNestedObject(ObjectReaderField field, string jsonText)
		{
			return jsonText;
		}

		#endregion

		#region IDisposable

		/// <inheritdoc />
		public override void Dispose()
		{
			lock (connections)
			{
				foreach (var connection in connections.ToList())
				{
					try
					{
						connection.Dispose();
					}
					catch
					{
					}
					connections.Remove(connection);
				}
			}
		}
		#endregion

		#endregion

	}
}
