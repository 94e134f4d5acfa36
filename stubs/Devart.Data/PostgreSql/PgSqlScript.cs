// Stand-in (not the maker's code) for the maker's PostgreSQL script runner: the shared DbScript.
using Devart.Common;

namespace Devart.Data.PostgreSql
{
	public class PgSqlScript : DbScript
	{
	}
}
