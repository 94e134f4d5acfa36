// Stand-in (not the maker's code) for the maker's SQLite transaction: a Mono.Data.Sqlite transaction.
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SQLite
{
	public class SQLiteTransaction : ProxyTransaction
	{
		public SQLiteTransaction(SQLiteConnection connection, DbTransaction inner) : base(connection, inner)
		{
		}
	}
}
