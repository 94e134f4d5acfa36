// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using Devart.Data.Proxy;

namespace Devart.Data.Oracle
{
	public sealed class OracleProviderFactory : ProxyProviderFactory<OracleConnection, OracleCommand, OracleParameter, OracleConnectionStringBuilder>
	{
		public static readonly OracleProviderFactory Instance = new OracleProviderFactory();
	}
}
