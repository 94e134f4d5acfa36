// Stand-in (not the maker's code) for the shared bulk loader of the maker's data library: rows set column by column
// are written to TableName with parameterized INSERT statements through the loader's connection, in a transaction when
// the provider asks for one.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Devart.Common
{
	public abstract class DbLoader : IDisposable
	{
		private readonly Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private readonly List<Dictionary<string, object>> pending = new List<Dictionary<string, object>>();
		private string[] columns;
		private DbTransaction transaction;
		private bool opened;

		public DbConnection Connection { get; set; }

		public string TableName { get; set; }

		public int BatchSize { get; set; } = 100;

		// Whether Open starts a transaction that Close commits or rolls back.
		protected bool OwnTransaction { get; set; }

		// Quotes one column name for the INSERT statement.
		protected virtual string QuoteName(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

		public virtual void Open()
		{
			if (Connection == null)
				throw new InvalidOperationException("Connection is not set.");
			if (string.IsNullOrEmpty(TableName))
				throw new InvalidOperationException("TableName is not set.");
			if (Connection.State != ConnectionState.Open)
				Connection.Open();
			using (var cmd = Connection.CreateCommand())
			{
				cmd.CommandText = "SELECT * FROM " + TableName + " WHERE 1 = 0";
				using (var reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
					columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
			}
			if (OwnTransaction)
				transaction = Connection.BeginTransaction();
			opened = true;
		}

		private string Column(string name)
		{
			var column = columns.FirstOrDefault(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
			if (column == null)
				throw new ArgumentException("Column '" + name + "' is not in " + TableName + ".");
			return column;
		}

		public void SetValue(string name, object value) => row[Column(name)] = value ?? DBNull.Value;

		public void SetValue(int index, object value) => row[columns[index]] = value ?? DBNull.Value;

		public void SetNull(string name) => row[Column(name)] = DBNull.Value;

		public void NextRow()
		{
			pending.Add(new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase));
			row.Clear();
			if (pending.Count >= BatchSize)
				Flush();
		}

		protected virtual void OnRowError(Exception ex, int rowIndex)
		{
			throw ex;
		}

		private void Flush()
		{
			for (int i = 0; i < pending.Count; i++)
			{
				var values = pending[i];
				if (values.Count == 0)
					continue;
				using (var cmd = Connection.CreateCommand())
				{
					cmd.Transaction = transaction;
					var names = values.Keys.ToArray();
					cmd.CommandText = "INSERT INTO " + TableName + " (" + string.Join(", ", names.Select(QuoteName)) + ") VALUES ("
						+ string.Join(", ", names.Select((n, j) => "@p" + j)) + ")";
					for (int j = 0; j < names.Length; j++)
					{
						var parameter = cmd.CreateParameter();
						parameter.ParameterName = "p" + j;
						parameter.Value = values[names[j]];
						cmd.Parameters.Add(parameter);
					}
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						OnRowError(ex, i);
					}
				}
			}
			pending.Clear();
		}

		public void Close(bool commit)
		{
			if (!opened)
				return;
			opened = false;
			try
			{
				if (commit)
					Flush();
				if (transaction != null)
				{
					if (commit)
						transaction.Commit();
					else
						transaction.Rollback();
				}
			}
			finally
			{
				pending.Clear();
				transaction?.Dispose();
				transaction = null;
			}
		}

		public void Close() => Close(true);

		public void Dispose() => Close(false);
	}
}
