// Stand-in (not the maker's code) for the maker's SQL Server bulk loader: the shared DbLoader with bracket quoting.
using Devart.Common;

namespace Devart.Data.SqlServer
{
	public class SqlLoader : DbLoader
	{
		public bool UseInternalTransaction { get => OwnTransaction; set => OwnTransaction = value; }

		protected override string QuoteName(string name) => "[" + name.Replace("]", "]]") + "]";
	}
}
