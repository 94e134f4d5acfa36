// Stand-in (not the maker's code; see README.txt): the connector service a SQL-shim connection runs its SQL on.
using Devart.Connectivity.Sql;

namespace Devart.Data
{
	public interface IService : ISqlConnectorService
	{
	}
}
