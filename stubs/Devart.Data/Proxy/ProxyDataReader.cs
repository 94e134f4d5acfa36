// Stand-in helper (not the maker's code): the base of the stand-in data readers in Devart.Data.*. It reads through a
// reader of the served package; its schema table gives ProviderType in the stand-in's own type numbers, and numeric
// precision and scale as Int16.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Devart.Data.Proxy
{
	public abstract class ProxyDataReader : DbDataReader
	{
		protected ProxyDataReader(DbDataReader inner)
		{
			Inner = inner;
		}

		public DbDataReader Inner { get; }

		// The stand-in's type number of a column, from the served package's type name and .NET type.
		protected abstract int GetProviderType(string dataTypeName, Type dataType, int columnSize);

		// The served package's type name of a column (source: its row of the served schema table), as GetProviderType reads it.
		protected virtual string GetTypeName(DataRow source, int ordinal) => Inner.GetDataTypeName(ordinal);

		public override DataTable GetSchemaTable()
		{
			var source = Inner.GetSchemaTable();
			if (source == null)
				return null;
			var table = source.Clone();
			table.Columns[SchemaTableColumn.ProviderType].DataType = typeof(int);
			table.Columns[SchemaTableColumn.NumericPrecision].DataType = typeof(short);
			table.Columns[SchemaTableColumn.NumericScale].DataType = typeof(short);
			table.Columns[SchemaTableColumn.ColumnSize].DataType = typeof(int);
			if (!table.Columns.Contains("DataTypeName"))
				table.Columns.Add("DataTypeName", typeof(string));
			int ordinal = 0;
			foreach (DataRow row in source.Rows)
			{
				var copy = table.NewRow();
				foreach (DataColumn column in source.Columns)
				{
					var value = row[column];
					if (value == DBNull.Value || column.ColumnName == SchemaTableColumn.ProviderType)
						continue;
					if (column.ColumnName == SchemaTableColumn.NumericPrecision || column.ColumnName == SchemaTableColumn.NumericScale)
						value = (short)Math.Min(Convert.ToInt32(value), short.MaxValue);
					else if (column.ColumnName == SchemaTableColumn.ColumnSize)
						value = (int)Math.Min(Convert.ToInt64(value), int.MaxValue);
					copy[column.ColumnName] = value;
				}
				string typeName = row.Table.Columns.Contains("DataTypeName") && row["DataTypeName"] != DBNull.Value
					? (string)row["DataTypeName"] : GetTypeName(row, ordinal);
				copy["DataTypeName"] = typeName;
				var dataType = row[SchemaTableColumn.DataType] as Type ?? typeof(object);
				int size = copy[SchemaTableColumn.ColumnSize] == DBNull.Value ? 0 : (int)copy[SchemaTableColumn.ColumnSize];
				copy[SchemaTableColumn.ProviderType] = GetProviderType(typeName, dataType, size);
				table.Rows.Add(copy);
				ordinal++;
			}
			return table;
		}

		public override Type GetProviderSpecificFieldType(int ordinal) => Inner.GetProviderSpecificFieldType(ordinal);

		public override object this[int ordinal] => Inner[ordinal];

		public override object this[string name] => Inner[name];

		public override int Depth => Inner.Depth;

		public override int FieldCount => Inner.FieldCount;

		public override bool HasRows => Inner.HasRows;

		public override bool IsClosed => Inner.IsClosed;

		public override int RecordsAffected => Inner.RecordsAffected;

		public override bool GetBoolean(int ordinal) => Inner.GetBoolean(ordinal);

		public override byte GetByte(int ordinal) => Inner.GetByte(ordinal);

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => Inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

		public override char GetChar(int ordinal) => Inner.GetChar(ordinal);

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => Inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

		public override string GetDataTypeName(int ordinal) => Inner.GetDataTypeName(ordinal);

		public override DateTime GetDateTime(int ordinal) => Inner.GetDateTime(ordinal);

		public override decimal GetDecimal(int ordinal) => Inner.GetDecimal(ordinal);

		public override double GetDouble(int ordinal) => Inner.GetDouble(ordinal);

		public override IEnumerator GetEnumerator() => new DbEnumerator(this);

		public override Type GetFieldType(int ordinal) => Inner.GetFieldType(ordinal);

		public override float GetFloat(int ordinal) => Inner.GetFloat(ordinal);

		public override Guid GetGuid(int ordinal) => Inner.GetGuid(ordinal);

		public override short GetInt16(int ordinal) => Inner.GetInt16(ordinal);

		public override int GetInt32(int ordinal) => Inner.GetInt32(ordinal);

		public override long GetInt64(int ordinal) => Inner.GetInt64(ordinal);

		public override string GetName(int ordinal) => Inner.GetName(ordinal);

		public override int GetOrdinal(string name) => Inner.GetOrdinal(name);

		public override string GetString(int ordinal) => Inner.GetString(ordinal);

		public override object GetValue(int ordinal) => Inner.GetValue(ordinal);

		public override int GetValues(object[] values) => Inner.GetValues(values);

		public override bool IsDBNull(int ordinal) => Inner.IsDBNull(ordinal);

		public override bool NextResult() => Inner.NextResult();

		public override bool Read() => Inner.Read();

		public override void Close() => Inner.Close();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
