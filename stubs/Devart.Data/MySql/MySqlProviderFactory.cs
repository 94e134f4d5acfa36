// Stand-in (not the maker's code) for the maker's MySQL provider factory: creates the stand-in MySQL classes.
using Devart.Data.Proxy;

namespace Devart.Data.MySql
{
	public sealed class MySqlProviderFactory : ProxyProviderFactory<MySqlConnection, MySqlCommand, MySqlParameter, MySqlConnectionStringBuilder>
	{
		public static readonly MySqlProviderFactory Instance = new MySqlProviderFactory();
	}
}
