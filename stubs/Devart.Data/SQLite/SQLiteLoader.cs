// Stand-in (not the maker's code) for the maker's SQLite bulk loader: the shared DbLoader, in one transaction.
using Devart.Common;

namespace Devart.Data.SQLite
{
	public class SQLiteLoader : DbLoader
	{
		public SQLiteLoader()
		{
			OwnTransaction = true;
		}
	}
}
