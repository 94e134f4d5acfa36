// Stand-in (not the maker's code) for the maker's SQLite script runner: the shared DbScript.
using Devart.Common;

namespace Devart.Data.SQLite
{
	public class SQLiteScript : DbScript
	{
	}
}
