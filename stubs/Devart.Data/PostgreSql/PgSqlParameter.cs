// Stand-in (not the maker's code) for the maker's PostgreSQL parameter.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.PostgreSql
{
	public class PgSqlParameter : ProxyParameter
	{
		public PgSqlParameter()
		{
		}

		public PgSqlParameter(string name, object value) : base(name, value)
		{
		}

		public PgSqlType PgSqlType { get; set; } = PgSqlType.VarChar;

		protected internal override void FromInner(DbParameter source)
		{
			base.FromInner(source);
			PgSqlType = PgSqlUtils.TypeFromName(((Npgsql.NpgsqlParameter)source).DataTypeName);
		}
	}
}
