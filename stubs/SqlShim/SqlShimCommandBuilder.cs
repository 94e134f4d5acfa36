// Stand-in (not the maker's code; see README.txt): the command builder of a SQL-shim provider. Besides the ADO.NET
// builder's generated commands it builds INSERT/UPDATE/refresh commands for a chosen list of fields and reads a
// command's parameters from its SQL text through the connector service.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace Devart.Data
{
	public abstract class SqlShimCommandBuilder : DbCommandBuilder
	{
		protected string[] updatingFieldsList;

		protected SqlShimCommandBuilder()
		{
			QuotePrefix = "\"";
			QuoteSuffix = "\"";
		}

		public string UpdatingTable { get; set; } = string.Empty;

		public virtual string UpdatingFields
		{
			get { return updatingFieldsList == null ? string.Empty : string.Join(",", updatingFieldsList); }
			set { updatingFieldsList = string.IsNullOrEmpty(value) ? null : Devart.Common.Utils.SplitItems(value); }
		}

		public string KeyFields { get; set; } = string.Empty;

		public static void DeriveParameters(SqlShimCommand command)
		{
			var connection = (SqlShimConnection)command.Connection;
			if (connection == null || connection.State != ConnectionState.Open)
				throw new InvalidOperationException("Connection must be opened.");
			command.Parameters.Clear();
			foreach (KeyValuePair<string, DbType> pair in connection.Service.DeriveParameters(command.CommandText))
			{
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = pair.Key.Length > 0 && (pair.Key[0] == '@' || pair.Key[0] == ':') ? pair.Key : "@" + pair.Key;
				parameter.DbType = pair.Value;
				command.Parameters.Add(parameter);
			}
		}

		/// <summary>
		/// Empty in this stub, so parameters of the commands the base builder generates take
		/// nothing from their schema row here. DbCommandBuilder calls this for each parameter it
		/// generates, so that a provider can set its own parameter properties from that row.
		/// </summary>
		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
		}

		protected override string GetParameterName(int parameterOrdinal) => "@p" + parameterOrdinal;

		protected override string GetParameterName(string parameterName) => "@" + parameterName;

		protected override string GetParameterPlaceholder(int parameterOrdinal) => "@p" + parameterOrdinal;

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			EventInfo rowUpdating = adapter.GetType().GetEvent("RowUpdating");
			if (rowUpdating == null)
				return;
			Delegate handler = Delegate.CreateDelegate(rowUpdating.EventHandlerType, this, typeof(SqlShimCommandBuilder).GetMethod(nameof(OnRowUpdating), BindingFlags.Instance | BindingFlags.NonPublic));
			if (adapter == DataAdapter)
				rowUpdating.AddEventHandler(adapter, handler);
			else
				rowUpdating.RemoveEventHandler(adapter, handler);
		}

		private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
		{
			RowUpdatingHandler(e);
		}

		public DbCommand GetInsertCommand(string[] fields, bool useColumnsForParameterNames)
		{
			return fields == null ? GetInsertCommand(useColumnsForParameterNames) : BuildCommand(StatementType.Insert, fields, useColumnsForParameterNames);
		}

		public DbCommand GetUpdateCommand(string[] fields, bool useColumnsForParameterNames)
		{
			return fields == null ? GetUpdateCommand(useColumnsForParameterNames) : BuildCommand(StatementType.Update, fields, useColumnsForParameterNames);
		}

		public DbCommand GetRefreshCommand() => GetRefreshCommand(null, false);

		public DbCommand GetRefreshCommand(bool useColumnsForParameterNames) => GetRefreshCommand(null, useColumnsForParameterNames);

		public DbCommand GetRefreshCommand(string[] fields, bool useColumnsForParameterNames)
		{
			return BuildCommand(StatementType.Select, fields, useColumnsForParameterNames);
		}

		// The table, columns and key columns of the adapter's select command, as its schema names them.
		private void ReadSchema(out string table, out List<string> columns, out List<string> keys)
		{
			DbCommand select = DataAdapter?.SelectCommand ?? throw new InvalidOperationException("The DataAdapter.SelectCommand property needs to be initialized.");
			DataTable schema;
			using (DbDataReader reader = select.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
				schema = reader.GetSchemaTable();
			columns = schema.Rows.Cast<DataRow>().Select(r => (string)r[SchemaTableColumn.BaseColumnName]).ToList();
			keys = string.IsNullOrEmpty(KeyFields)
				? schema.Rows.Cast<DataRow>().Where(r => (bool)r[SchemaTableColumn.IsKey]).Select(r => (string)r[SchemaTableColumn.BaseColumnName]).ToList()
				: Devart.Common.Utils.SplitItems(KeyFields).ToList();
			table = !string.IsNullOrEmpty(UpdatingTable) ? UpdatingTable
				: schema.Rows.Cast<DataRow>().Select(r => r[SchemaTableColumn.BaseTableName] as string).FirstOrDefault(t => !string.IsNullOrEmpty(t));
			if (string.IsNullOrEmpty(table))
				throw new InvalidOperationException("The updating table is not known.");
		}

		private DbCommand BuildCommand(StatementType kind, string[] fields, bool useColumnsForParameterNames)
		{
			ReadSchema(out string table, out List<string> columns, out List<string> keys);
			List<string> chosen = fields != null ? fields.ToList() : updatingFieldsList != null ? updatingFieldsList.ToList() : columns;
			if (kind != StatementType.Select && keys.Count > 0)
				chosen = chosen.Where(c => !keys.Contains(c, StringComparer.OrdinalIgnoreCase)).ToList();
			DbCommand command = DataAdapter.SelectCommand.Connection.CreateCommand();
			int ordinal = 0;
			Func<string, string> parameter = column =>
			{
				string name = useColumnsForParameterNames ? GetParameterName(column) : GetParameterName(++ordinal);
				DbParameter p = command.CreateParameter();
				p.ParameterName = name;
				p.SourceColumn = column;
				command.Parameters.Add(p);
				return name;
			};
			Func<string> where = () => string.Join(" AND ", keys.Select(k => QuoteIdentifier(k) + " = " + parameter(k)));
			switch (kind)
			{
				case StatementType.Insert:
					command.CommandText = "INSERT INTO " + QuoteIdentifier(table) + " (" + string.Join(", ", chosen.Select(QuoteIdentifier)) + ") VALUES (" + string.Join(", ", chosen.Select(parameter)) + ")";
					break;
				case StatementType.Update:
					command.CommandText = "UPDATE " + QuoteIdentifier(table) + " SET " + string.Join(", ", chosen.Select(c => QuoteIdentifier(c) + " = " + parameter(c))) + " WHERE " + where();
					break;
				default:
					command.CommandText = "SELECT " + string.Join(", ", chosen.Select(QuoteIdentifier)) + " FROM " + QuoteIdentifier(table) + " WHERE " + where();
					break;
			}
			return command;
		}

		public override string QuoteIdentifier(string unquotedIdentifier) => SqlShimUtils.QuoteIfNeed(unquotedIdentifier);

		public override string UnquoteIdentifier(string quotedIdentifier) => SqlShimUtils.UnQuote(quotedIdentifier);
	}
}
