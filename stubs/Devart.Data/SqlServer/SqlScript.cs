// Stand-in (not the maker's code) for the maker's SQL Server script runner: the shared DbScript.
using Devart.Common;

namespace Devart.Data.SqlServer
{
	public class SqlScript : DbScript
	{
	}
}
