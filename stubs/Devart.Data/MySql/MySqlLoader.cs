// Stand-in (not the maker's code) for the maker's MySQL bulk loader: the shared DbLoader with MySQL quoting.
using Devart.Common;

namespace Devart.Data.MySql
{
	public class MySqlLoader : DbLoader
	{
		public bool UseTransaction { get => OwnTransaction; set => OwnTransaction = value; }

		protected override string QuoteName(string name) => MySqlUtils.QuoteName(name);
	}
}
