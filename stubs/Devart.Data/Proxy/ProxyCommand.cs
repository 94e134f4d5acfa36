// Stand-in helper (not the maker's code): the base of the stand-in commands in Devart.Data.*. Parameters stay stand-in
// parameters; at each execution they are copied to a command of the served package, which does the work.
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Devart.Data.Proxy
{
	public abstract class ProxyCommand : DbCommand
	{
		private ProxyConnection connection;
		private ProxyTransaction transaction;
		private readonly ProxyParameterCollection parameters = new ProxyParameterCollection();
		private DbCommand inner;

		protected ProxyCommand()
		{
		}

		protected ProxyCommand(string commandText, ProxyConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public override string CommandText { get; set; } = string.Empty;

		public override int CommandTimeout { get; set; } = 30;

		public override CommandType CommandType { get; set; } = CommandType.Text;

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (ProxyConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection => parameters;

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set { transaction = (ProxyTransaction)value; }
		}

		protected internal ProxyConnection ProxyConnection => connection;

		protected abstract ProxyParameter CreateProxyParameter();

		protected abstract ProxyDataReader CreateProxyReader(DbDataReader reader);

		protected override DbParameter CreateDbParameter() => CreateProxyParameter();

		public override void Cancel() => inner?.Cancel();

		/// <summary>
		/// Prepare does nothing in this stub, and the served package's command, built anew at each
		/// execution, is never prepared either, whereas a provider's Prepare readies the statement
		/// on the server.
		/// </summary>
		public override void Prepare()
		{
		}

		// The SQL handed to the served package: TableDirect becomes a plain select of the named table.
		protected virtual string GetInnerCommandText()
		{
			if (CommandType == CommandType.TableDirect)
				return "SELECT * FROM " + CommandText;
			return CommandText;
		}

		// Copies one stand-in parameter to a parameter of the served package.
		protected virtual void CopyParameter(ProxyParameter source, DbParameter target)
		{
			target.ParameterName = source.ParameterName;
			target.Direction = source.Direction;
			if (source.DbTypeSet)
				target.DbType = source.DbType;
			if (source.Size != 0)
				target.Size = source.Size;
			target.Value = source.Value ?? DBNull.Value;
		}

		internal DbCommand PrepareInner()
		{
			if (connection == null)
				throw new InvalidOperationException("Connection is not set.");
			inner?.Dispose();
			inner = connection.Inner.CreateCommand();
			inner.CommandText = GetInnerCommandText();
			inner.CommandType = CommandType == CommandType.TableDirect ? CommandType.Text : CommandType;
			inner.CommandTimeout = CommandTimeout;
			var tx = transaction ?? connection.ActiveTransaction;
			if (tx != null)
				inner.Transaction = tx.Inner;
			foreach (ProxyParameter parameter in parameters)
			{
				var target = inner.CreateParameter();
				CopyParameter(parameter, target);
				inner.Parameters.Add(target);
			}
			return inner;
		}

		private void CopyOutputs()
		{
			for (int i = 0; i < parameters.Count; i++)
			{
				var parameter = (ProxyParameter)parameters[i];
				if (parameter.Direction != ParameterDirection.Input)
					parameter.Value = inner.Parameters[i].Value;
			}
		}

		private T Run<T>(Func<DbCommand, T> action)
		{
			var command = PrepareInner();
			try
			{
				var result = action(command);
				CopyOutputs();
				return result;
			}
			catch (Exception ex)
			{
				var translated = connection.TranslateException(ex);
				if (translated == ex)
					throw;
				throw translated;
			}
		}

		public override int ExecuteNonQuery() => Run(c => c.ExecuteNonQuery());

		public override object ExecuteScalar() => Run(c => c.ExecuteScalar());

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return Run(c => (DbDataReader)CreateProxyReader(c.ExecuteReader(behavior)));
		}

		// Reads the parameter names of a SQL text (":name", "@name", "?name"), skipping quoted text and comments.
		internal static void DeriveTextParameters(ProxyCommand command)
		{
			command.Parameters.Clear();
			var sql = command.CommandText ?? string.Empty;
			for (int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				if (c == '\'' || c == '"' || c == '`' || c == '[')
				{
					char close = c == '[' ? ']' : c;
					i = sql.IndexOf(close, i + 1);
					if (i < 0)
						break;
				}
				else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
				{
					i = sql.IndexOf('\n', i);
					if (i < 0)
						break;
				}
				else if ((c == ':' || c == '@' || c == '?') && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_')
					&& (i == 0 || (sql[i - 1] != ':' && !char.IsLetterOrDigit(sql[i - 1]))))
				{
					var name = new StringBuilder();
					int j = i + 1;
					while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_'))
						name.Append(sql[j++]);
					if (!command.Parameters.Contains(name.ToString()))
					{
						var parameter = command.CreateParameter();
						parameter.ParameterName = name.ToString();
						command.Parameters.Add(parameter);
					}
					i = j - 1;
				}
			}
		}

		// Stored procedures: the served package reads the parameters from the server.
		internal static void DeriveParameters(ProxyCommand command, Action<DbCommand> deriveInner)
		{
			if (command.CommandType != CommandType.StoredProcedure)
			{
				DeriveTextParameters(command);
				return;
			}
			command.Parameters.Clear();
			var inner = command.PrepareInner();
			deriveInner(inner);
			foreach (DbParameter source in inner.Parameters)
			{
				var parameter = command.CreateProxyParameter();
				parameter.ParameterName = source.ParameterName;
				parameter.Direction = source.Direction;
				parameter.DbType = source.DbType;
				parameter.Size = source.Size;
				parameter.FromInner(source);
				command.Parameters.Add(parameter);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner?.Dispose();
			base.Dispose(disposing);
		}
	}
}
