// Stand-in helper (not the maker's code): the base of the stand-in parameters in Devart.Data.*; a plain holder of
// name, type, direction and value that the stand-in command copies to the served package's parameter.
using System.Data;
using System.Data.Common;

namespace Devart.Data.Proxy
{
	public abstract class ProxyParameter : DbParameter
	{
		private DbType dbType = DbType.String;

		protected ProxyParameter()
		{
		}

		protected ProxyParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		internal bool DbTypeSet { get; private set; }

		public override DbType DbType
		{
			get { return dbType; }
			set { dbType = value; DbTypeSet = true; }
		}

		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

		public override bool IsNullable { get; set; } = true;

		public override string ParameterName { get; set; } = string.Empty;

		public override int Size { get; set; }

		public override string SourceColumn { get; set; } = string.Empty;

		public override bool SourceColumnNullMapping { get; set; }

		public override object Value { get; set; }

		public new int Precision { get; set; }

		public new int Scale { get; set; }

		public override void ResetDbType()
		{
			dbType = DbType.String;
			DbTypeSet = false;
		}

		// Takes the provider-specific type of a parameter the served package derived.
		protected internal virtual void FromInner(DbParameter source)
		{
			Precision = source.Precision;
			Scale = source.Scale;
		}
	}
}
