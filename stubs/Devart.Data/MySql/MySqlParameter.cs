// Stand-in (not the maker's code) for the maker's MySQL parameter.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.MySql
{
	public class MySqlParameter : ProxyParameter
	{
		public MySqlParameter()
		{
		}

		public MySqlParameter(string name, object value) : base(name, value)
		{
		}

		public MySqlType MySqlType { get; set; } = MySqlType.VarChar;

		protected internal override void FromInner(DbParameter source)
		{
			base.FromInner(source);
			MySqlType = MySqlUtils.TypeFromName(((MySqlConnector.MySqlParameter)source).MySqlDbType.ToString());
		}
	}
}
