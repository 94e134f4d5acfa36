// Stand-in (not the maker's code; see README.txt): the connection options of a SQL-shim provider.
namespace Devart.Data
{
	public class SqlShimConnectionOptions : DbConnectionOptions
	{
		public SqlShimConnectionOptions(string connectionString)
			: base(connectionString)
		{
		}

		public bool Pooling => GetBool("Pooling", true);
	}
}
