// Stand-in (not the maker's code) for the maker's SQL Server parameter.
using System.Data;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SqlServer
{
	public class SqlParameter : ProxyParameter
	{
		public SqlParameter()
		{
		}

		public SqlParameter(string name, object value) : base(name, value)
		{
		}

		public SqlDbType SqlType { get; set; } = SqlDbType.NVarChar;

		protected internal override void FromInner(DbParameter source)
		{
			base.FromInner(source);
			SqlType = ((System.Data.SqlClient.SqlParameter)source).SqlDbType;
		}
	}
}
