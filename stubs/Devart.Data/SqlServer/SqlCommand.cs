// Stand-in (not the maker's code) for the maker's SQL Server command: runs through System.Data.SqlClient.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SqlServer
{
	public class SqlCommand : ProxyCommand
	{
		public SqlCommand()
		{
		}

		public SqlCommand(string commandText, SqlConnection connection) : base(commandText, connection)
		{
		}

		protected override ProxyParameter CreateProxyParameter() => new SqlParameter();

		protected override ProxyDataReader CreateProxyReader(DbDataReader reader) => new SqlDataReader(reader);

		protected override void CopyParameter(ProxyParameter source, DbParameter target)
		{
			base.CopyParameter(source, target);
			if (target.ParameterName.StartsWith(":"))
				target.ParameterName = "@" + target.ParameterName.Substring(1);
		}
	}
}
