// Stand-in (not the maker's code; see README.txt): an ADO.NET data reader over a connector result set.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Devart.Connectivity;

namespace Devart.Data
{
	public abstract class SqlShimDataReader : DbDataReader
	{
		private readonly SqlShimCommand command;
		private readonly CommandBehavior behavior;
		private IResultSet resultSet;

		protected SqlShimDataReader(SqlShimCommand command, IResultSet resultSet, CommandBehavior behavior)
		{
			this.command = command;
			this.resultSet = resultSet;
			this.behavior = behavior;
		}

		private IResultSet ResultSet => resultSet ?? throw new InvalidOperationException("The reader is closed.");

		public override int Depth => 0;

		public override int FieldCount => ResultSet.FieldCount;

		public override bool HasRows => ResultSet.HasRows;

		public override bool IsClosed => resultSet == null;

		/// <summary>
		/// Once the reader is closed this stub gives -1, because the result set is dropped on
		/// Close. An ADO.NET data reader still reports the affected-record count after it is
		/// closed. ExecuteNonQuery reads the count before it disposes the reader, so it still gets
		/// the number.
		/// </summary>
		public override int RecordsAffected => resultSet == null ? -1 : resultSet.RecordsAffected;

		public override object this[int ordinal] => GetValue(ordinal);

		public override object this[string name] => GetValue(GetOrdinal(name));

		public override bool Read() => (behavior & CommandBehavior.SchemaOnly) == 0 && ResultSet.Read();

		/// <summary>
		/// Always false in this stub, so only the first result set of a command can be read. A
		/// DbDataReader's NextResult moves to the next result set and returns true when another one
		/// follows.
		/// </summary>
		public override bool NextResult() => false;

		public override void Close()
		{
			if (resultSet == null)
				return;
			resultSet.Dispose();
			resultSet = null;
			if ((behavior & CommandBehavior.CloseConnection) != 0)
				command.Connection?.Close();
		}

		public override DataTable GetSchemaTable()
		{
			var table = new DataTable("SchemaTable");
			table.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
			table.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(int));
			table.Columns.Add(SchemaTableColumn.ColumnSize, typeof(int));
			table.Columns.Add(SchemaTableColumn.NumericPrecision, typeof(short));
			table.Columns.Add(SchemaTableColumn.NumericScale, typeof(short));
			table.Columns.Add(SchemaTableColumn.DataType, typeof(Type));
			table.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(bool));
			table.Columns.Add(SchemaTableColumn.IsKey, typeof(bool));
			table.Columns.Add(SchemaTableColumn.IsUnique, typeof(bool));
			table.Columns.Add(SchemaTableColumn.IsLong, typeof(bool));
			table.Columns.Add(SchemaTableColumn.IsExpression, typeof(bool));
			table.Columns.Add(SchemaTableColumn.IsAliased, typeof(bool));
			table.Columns.Add(SchemaTableColumn.BaseColumnName, typeof(string));
			table.Columns.Add(SchemaTableColumn.BaseTableName, typeof(string));
			table.Columns.Add(SchemaTableOptionalColumn.IsReadOnly, typeof(bool));
			table.Columns.Add(SchemaTableOptionalColumn.IsAutoIncrement, typeof(bool));
			table.Columns.Add(SchemaTableOptionalColumn.IsRowVersion, typeof(bool));
			table.Columns.Add(SchemaTableOptionalColumn.IsHidden, typeof(bool));
			int ordinal = 0;
			foreach (FieldInfo field in ResultSet.FieldsInfo)
			{
				DataRow row = table.NewRow();
				row[SchemaTableColumn.ColumnName] = string.IsNullOrEmpty(field.Alias) ? field.Name : field.Alias;
				row[SchemaTableColumn.ColumnOrdinal] = ordinal;
				row[SchemaTableColumn.ColumnSize] = field.Size;
				row[SchemaTableColumn.NumericPrecision] = field.NumericPrecision;
				row[SchemaTableColumn.NumericScale] = field.NumericScale;
				row[SchemaTableColumn.DataType] = ResultSet.GetFieldType(ordinal);
				row[SchemaTableColumn.AllowDBNull] = field.AllowDBNull;
				row[SchemaTableColumn.IsKey] = field.IsKey;
				row[SchemaTableColumn.IsUnique] = field.IsUnique;
				row[SchemaTableColumn.IsLong] = field.IsLong;
				row[SchemaTableColumn.IsExpression] = field.IsExpression;
				row[SchemaTableColumn.IsAliased] = !string.IsNullOrEmpty(field.Alias) && field.Alias != field.Name;
				row[SchemaTableColumn.BaseColumnName] = field.Name;
				row[SchemaTableColumn.BaseTableName] = field.Table;
				row[SchemaTableOptionalColumn.IsReadOnly] = field.IsReadOnly;
				row[SchemaTableOptionalColumn.IsAutoIncrement] = false;
				row[SchemaTableOptionalColumn.IsRowVersion] = false;
				row[SchemaTableOptionalColumn.IsHidden] = false;
				table.Rows.Add(row);
				ordinal++;
			}
			return table;
		}

		public override bool GetBoolean(int ordinal) => ResultSet.GetBoolean(ordinal);

		public override byte GetByte(int ordinal) => ResultSet.GetByte(ordinal);

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => ResultSet.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

		public override char GetChar(int ordinal) => ResultSet.GetChar(ordinal);

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => ResultSet.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

		public override string GetDataTypeName(int ordinal) => ResultSet.GetDataTypeName(ordinal);

		public override DateTime GetDateTime(int ordinal) => ResultSet.GetDateTime(ordinal);

		public override decimal GetDecimal(int ordinal) => ResultSet.GetDecimal(ordinal);

		public override double GetDouble(int ordinal) => ResultSet.GetDouble(ordinal);

		public override Type GetFieldType(int ordinal) => ResultSet.GetFieldType(ordinal);

		public override float GetFloat(int ordinal) => ResultSet.GetFloat(ordinal);

		public override Guid GetGuid(int ordinal) => ResultSet.GetGuid(ordinal);

		public override short GetInt16(int ordinal) => ResultSet.GetInt16(ordinal);

		public override int GetInt32(int ordinal) => ResultSet.GetInt32(ordinal);

		public override long GetInt64(int ordinal) => ResultSet.GetInt64(ordinal);

		public override string GetName(int ordinal) => ResultSet.GetName(ordinal);

		public override int GetOrdinal(string name) => ResultSet.GetOrdinal(name);

		public override string GetString(int ordinal) => ResultSet.GetString(ordinal);

		public override object GetValue(int ordinal) => ResultSet.GetValue(ordinal);

		public override int GetValues(object[] values) => ResultSet.GetValues(values);

		public override bool IsDBNull(int ordinal) => ResultSet.IsDBNull(ordinal);

		public override IEnumerator GetEnumerator() => new DbEnumerator(this, (behavior & CommandBehavior.CloseConnection) != 0);
	}
}
