// Stand-in (not the maker's code) for the maker's SQLite provider factory: creates the stand-in SQLite classes.
using Devart.Data.Proxy;

namespace Devart.Data.SQLite
{
	public sealed class SQLiteProviderFactory : ProxyProviderFactory<SQLiteConnection, SQLiteCommand, SQLiteParameter, SQLiteConnectionStringBuilder>
	{
		public static readonly SQLiteProviderFactory Instance = new SQLiteProviderFactory();
	}
}
