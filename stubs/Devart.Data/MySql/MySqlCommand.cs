// Stand-in (not the maker's code) for the maker's MySQL command: runs through MySqlConnector.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.MySql
{
	public class MySqlCommand : ProxyCommand
	{
		public MySqlCommand()
		{
		}

		public MySqlCommand(string commandText, MySqlConnection connection) : base(commandText, connection)
		{
		}

		protected override ProxyParameter CreateProxyParameter() => new MySqlParameter();

		protected override ProxyDataReader CreateProxyReader(DbDataReader reader) => new MySqlDataReader(reader);

		protected override void CopyParameter(ProxyParameter source, DbParameter target)
		{
			base.CopyParameter(source, target);
			if (target.ParameterName.StartsWith(":"))
				target.ParameterName = "@" + target.ParameterName.Substring(1);
		}

		protected override string GetInnerCommandText()
		{
			if (CommandType == System.Data.CommandType.TableDirect)
				return "SELECT * FROM " + MySqlUtils.QuoteIfNeed(CommandText);
			return base.GetInnerCommandText();
		}
	}
}
