// Stand-in (not the maker's code; see README.txt): a command of a SQL-shim provider. Its text is handed with its
// parameters to the connection's connector service (ISqlConnectorService.CreateSqlOperation); the operation's
// result set is read through the provider's data reader.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Devart.Common;
using Devart.Connectivity;
using Devart.Connectivity.Sql;

namespace Devart.Data
{
	public abstract class SqlShimCommand : DbCommand, ICloneable
	{
		private SqlShimConnection connection;
		private string commandText = string.Empty;
		private CommandType commandType = CommandType.Text;

		protected SqlShimCommand()
		{
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? string.Empty; }
		}

		public override CommandType CommandType
		{
			get { return commandType; }
			set { commandType = value; }
		}

		public override int CommandTimeout { get; set; } = 60;

		public override bool DesignTimeVisible { get; set; } = true;

		public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (SqlShimConnection)value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return null; }
			set { }
		}

		// Called before a property that changes what the command runs is set.
		protected void PropertyChanging()
		{
		}

		protected virtual void ClearParameters()
		{
		}

		internal abstract SqlShimDataReader CreateReader(IResultSet resultSet, CommandBehavior behavior);

		protected abstract DbException WrapException(Exception ex);

		// The command's parameters as the SQL layer names them (without '@').
		internal IParameters GetSqlParameters()
		{
			var parameters = new Parameters();
			foreach (DbParameter p in DbParameterCollection)
				parameters.Add(p.ParameterName.TrimStart('@', ':'), p.DbType, p.Value == DBNull.Value ? null : p.Value);
			return parameters;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			if (connection == null || connection.State != ConnectionState.Open)
				throw new InvalidOperationException("Connection must be opened.");
			DbMonitor monitor = connection.Monitor;
			DbMonitor.OnExecute(monitor, MonitorTracePoint.BeforeEvent, this, CommandText, 0);
			try
			{
				IParameters parameters = GetSqlParameters();
				ISqlOperation operation = connection.Service.CreateSqlOperation(CommandText, parameters);
				SqlOperationBehavior sqlBehavior = (behavior & CommandBehavior.SchemaOnly) != 0 ? SqlOperationBehavior.SchemaOnly : SqlOperationBehavior.Default;
				IResultSet resultSet = operation.Execute(parameters, sqlBehavior);
				SqlShimDataReader reader = CreateReader(resultSet, behavior);
				DbMonitor.OnExecute(monitor, MonitorTracePoint.AfterEvent, this, CommandText, resultSet.RecordsAffected);
				return reader;
			}
			catch (Exception ex)
			{
				DbMonitor.OnError(monitor, ex, connection);
				throw WrapException(ex);
			}
		}

		public override int ExecuteNonQuery()
		{
			using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
			{
				while (reader.Read())
				{
				}
				return reader.RecordsAffected;
			}
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
				return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
		}

		public override void Prepare()
		{
			DbMonitor.OnPrepare(connection?.Monitor, MonitorTracePoint.AfterEvent, this, CommandText);
		}

		public override void Cancel()
		{
		}

		public SqlShimCommand Clone() => InternalClone();

		object ICloneable.Clone() => InternalClone();

		// A new command of the same type with the same text, type, timeout and connection (no parameters).
		protected virtual SqlShimCommand InternalClone()
		{
			var clone = (SqlShimCommand)Activator.CreateInstance(GetType());
			clone.commandText = commandText;
			clone.commandType = commandType;
			clone.CommandTimeout = CommandTimeout;
			clone.connection = connection;
			return clone;
		}
	}
}
