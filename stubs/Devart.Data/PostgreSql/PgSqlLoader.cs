// Stand-in (not the maker's code) for the maker's PostgreSQL bulk loader: the shared DbLoader.
using Devart.Common;

namespace Devart.Data.PostgreSql
{
	public class PgSqlLoader : DbLoader
	{
	}
}
