// Stand-in (not the maker's code) for the maker's MySQL connection: hands the work to MySqlConnector's MySqlConnection.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.MySql
{
	public class MySqlConnection : ProxyConnection
	{
		public MySqlConnection()
		{
		}

		public MySqlConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		protected override DbConnection CreateInner(string connectionString) => new MySqlConnector.MySqlConnection(connectionString);

		protected override ProxyCommand CreateProxyCommand() => new MySqlCommand();

		public new MySqlCommand CreateCommand() => (MySqlCommand)base.CreateCommand();

		/// <summary>
		/// Devart's own MySQL provider opens an SSH tunnel for this protocol; this stub refuses it
		/// with NotSupportedException instead.
		/// </summary>
		protected override void OnOpened()
		{
			string protocol;
			if (ConnectionOptions.TryGetValue("Protocol", out protocol) && string.Equals(protocol, MySqlProtocol.SSH.ToString(), StringComparison.OrdinalIgnoreCase))
				throw new NotSupportedException("SSH tunnels are not available.");
		}

		protected internal override Exception TranslateException(Exception ex)
		{
			var source = ex as MySqlConnector.MySqlException;
			return source == null ? ex : new MySqlException(source.Message, source.Number, source);
		}
	}
}
