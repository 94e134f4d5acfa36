// Stand-in (not the maker's code; see README.txt): a command parameter of a SQL-shim provider.
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data
{
	public class SqlShimParameter : DbParameter, ICloneable
	{
		private DbType dbType = DbType.String;
		private bool dbTypeSet;
		private object value;

		public SqlShimParameter()
		{
		}

		public override DbType DbType
		{
			get { return dbTypeSet || value == null || value == DBNull.Value ? dbType : TypeOf(value); }
			set { dbType = value; dbTypeSet = true; }
		}

		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

		public override bool IsNullable { get; set; }

		public override string ParameterName { get; set; } = string.Empty;

		public override string SourceColumn { get; set; } = string.Empty;

		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

		public override bool SourceColumnNullMapping { get; set; }

		public override int Size { get; set; }

		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override void ResetDbType()
		{
			dbType = DbType.String;
			dbTypeSet = false;
		}

		// The parameter's name in the SQL layer: without its '@' or ':' prefix.
		internal string PlainName => ParameterName.TrimStart('@', ':');

		private static DbType TypeOf(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: return DbType.Boolean;
				case TypeCode.Byte: return DbType.Byte;
				case TypeCode.Int16: return DbType.Int16;
				case TypeCode.Int32: return DbType.Int32;
				case TypeCode.Int64: return DbType.Int64;
				case TypeCode.Single: return DbType.Single;
				case TypeCode.Double: return DbType.Double;
				case TypeCode.Decimal: return DbType.Decimal;
				case TypeCode.DateTime: return DbType.DateTime;
				default: return value is byte[] ? DbType.Binary : value is Guid ? DbType.Guid : DbType.String;
			}
		}

		public SqlShimParameter Clone()
		{
			var clone = (SqlShimParameter)Activator.CreateInstance(GetType());
			clone.ParameterName = ParameterName;
			if (dbTypeSet)
				clone.DbType = dbType;
			clone.Direction = Direction;
			clone.IsNullable = IsNullable;
			clone.SourceColumn = SourceColumn;
			clone.SourceVersion = SourceVersion;
			clone.SourceColumnNullMapping = SourceColumnNullMapping;
			clone.Size = Size;
			clone.Value = value is ICloneable cloneable ? cloneable.Clone() : value;
			return clone;
		}

		object ICloneable.Clone() => Clone();
	}
}
